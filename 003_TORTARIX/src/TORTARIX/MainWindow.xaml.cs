/*
 * Main window code-behind that routes toolbar buttons and menu items to the embedded location map
 * control. It also opens and closes the floating child windows around the map and asks the user
 * whether to save before a new, open or exit action replaces or ends the project. State shared
 * between handlers includes _opacity, which is mirrored into the map image's opacity; the single
 * gridSettingsViewModel, whose values are copied into the map; and the menuLeftMouseClicked
 * delegate, which most actions call first so that the zoom and opacity slider popups close before
 * anything else opens. MainWindowViewModel.IsMenuEnable is switched off while the startup screen
 * or the new-plan window is up, and switched back on when a project is opened or a new plan is
 * completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using System.Windows.Resources;

using Microsoft.Win32;

using System.Security;

using TORTARIX.Models;
using TORTARIX.ViewModels;
using TORTARIX.Helpers;
using TORTARIX.LogManager;
using TORTARIX.Resources;
using Xceed.Wpf.Toolkit;
using BelmeLia.Wpf.Controls;
using TORTARIX.Repository;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using TORTARIX.Views;
using TORTARIX.Views.Map;
using TORTARIX.Views.Reports;
using TORTARIX.Views.Common;

namespace TORTARIX
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Wires every window-level event, builds the title and creates the location map view
        /// model. The order of these steps matters, because most of them touch named XAML elements
        /// or fields that an earlier step sets.
        /// </summary>
        public MainWindow()
        {
            // Creates all the named elements (LocationMapControl, the child windows, the menu
            // items). Every later line in this constructor dereferences one of them, so this call
            // must stay first.
            InitializeComponent();

            // Handlers throughout the class call the popup-closing routine through this delegate
            // field rather than directly, so it has to be assigned before any event can fire.
            menuLeftMouseClicked = new MenuLeftMouseClicked(MenuLeftMouseClicked);
            Closed += new EventHandler(MainWindow_Closed);
            this.KeyDown += new KeyEventHandler(MainWindow_KeyDown);

            // The map control reports file name changes through this event, and the handler copies
            // the name into FileNameTextBlock so the window always shows the current project file.
            LocationMapControl.EventFileNameTextChanged += new FileNameTextChanged(LocationMapControl_EventFileNameTextChanged);
            // Builds the window title from the product name, the major and minor version numbers
            // and a fixed trailing string. For example, major 2 and minor 5 give "Name v2.5 - …".
            this.Title = String.Format("{0} v{1}.{2} - {3}", AppResource.ProductName,
                MetadataRepository.Instance.ProductInfo.MajorVersion.ToString(),
                MetadataRepository.Instance.ProductInfo.MinorVersion.ToString(), "www.vendor.example");

            // SetControls reads LocationMapControl._isLinkViewOn to pick the link view tooltip and
            // menu header, so it can only run after InitializeComponent has created the map
            // control.
            SetControls();
            RegisterEventHandlers();

            // The same view model instance is later used by DisplayDeviceTagWindowSetting to fill
            // the device tag grid, so the control's DataContext and that method share one
            // DeviceTagViewModel.
            locationMapViewModel = new LocationMapViewModel();
            LocationMapControl.DeviceTagControl.DataContext = locationMapViewModel.DeviceTagViewModel;

            // The startup screen is added to AppRoot through Application.Current.MainWindow.
            // Deferring it to Loaded means it is shown only once the window has been loaded,
            // rather than inside the constructor.
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);

            // Any left click on the window body closes the zoom and opacity slider popups, which
            // gives those popups click-away behaviour.
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);
            this.SizeChanged += new SizeChangedEventHandler(MainWindow_SizeChanged);

        }

        /// <summary>
        /// On resize, the zoom slider is set back to 1. Because its ValueChanged handler calls Zoom
        /// with the new value, this resets the map to zoom 1 whenever the slider held a different
        /// value. The popup positions themselves are not recalculated here; they are computed only
        /// when a popup is shown.
        /// </summary>
        void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The slider field stays null until ShowZoomSliderBar runs for the first time, so
            // resizing before the zoom popup has ever been opened does nothing.
            if (verticalSliderControl!=null)
            verticalSliderControl.SliderControl.Value = 1;
        }
        
        /// <summary>
        /// Escape acts as a global dismiss key for the dialog-style child windows listed below.
        /// Some are reached through Application.Current.MainWindow cast to MainWindow and others
        /// through this instance directly; both paths address the same named elements when this
        /// window is the application's main window.
        /// </summary>
        void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key ==Key.Escape)
            {
                (Application.Current.MainWindow as MainWindow).LocationMapOpacityChildWindow.Close();
                BOMChildWindow.Close();
                EditMapChildWindow.Close();
                (Application.Current.MainWindow as MainWindow).AboutUsWindow.Close();
                LocationMapControl.RenameDeviceChildWindow.Close();
                LocationMapControl.ChangePositionChildWindow.Close();
                LocationMapControl.ChangeNetworkIdChildWindow.Close();
                (Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Close();
            }

            // After the Escape handling, a child window that holds keyboard focus is made
            // non-focusable, so it can no longer take keyboard focus once it has had it.
            if (Keyboard.FocusedElement is ChildWindow)
            {
                ChildWindow childWindow = Keyboard.FocusedElement as ChildWindow;
                childWindow.Focusable = false;
            }
        }

        /// <summary>
        /// Target of the menuLeftMouseClicked delegate. Only the two slider popups are closed, and
        /// only when they are visible, so calling it when neither is open has no effect.
        /// </summary>
        private void MenuLeftMouseClicked()
        {
            if (ZoomSliderChildWindow.Visibility == Visibility.Visible)
            {
                ZoomSliderChildWindow.Close();
            }
            if (OpacitySliderChildWindow.Visibility == Visibility.Visible)
            {
                OpacitySliderChildWindow.Close();
            }
        }

        /// <summary>
        /// Same visibility checks as MenuLeftMouseClicked, applied to clicks anywhere on the window
        /// so the slider popups behave as click-away popups.
        /// </summary>
        void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ZoomSliderChildWindow.Visibility == Visibility.Visible)
            {
                ZoomSliderChildWindow.Close();
            }
            if (OpacitySliderChildWindow.Visibility == Visibility.Visible)
            {
                OpacitySliderChildWindow.Close();
            }
        }

        /// <summary>
        /// When the main window closes, any open network report is closed with it. The null check
        /// covers the case where NetworkReport.Instance returns null because no report was ever
        /// generated.
        /// </summary>
        void MainWindow_Closed(object sender, EventArgs e)
        {
            NetworkReport networkReport = NetworkReport.Instance;
            if(networkReport!=null)
            {
                networkReport.Close();
            }
        }

        /// <summary>
        /// Shows the startup screen, then disables the menu. ChildWindow.Show does not wait for the
        /// user, so the menu is disabled right after the screen appears and stays off until
        /// startupOpenStatus, ProjectOpened or NewPlanComplete enables it.
        /// </summary>
        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ShowStartupScreen();

            MainWindowViewModel mainWindowViewModel = this.DataContext as MainWindowViewModel;
            mainWindowViewModel.IsMenuEnable = false;
        }

        /// <summary>
        /// Public handler for the map control's file name event; the name is shown as given,
        /// without formatting.
        /// </summary>
        public void LocationMapControl_EventFileNameTextChanged(string FileName)
        {
            FileNameTextBlock.Text = FileName;
        }

        /// <summary>
        /// Creates a fresh modal, title-less startup window of 740 by 401 pixels, centred and
        /// hosted inside the AppRoot panel. StartupWindow_Closed removes it from that panel again,
        /// so each call adds exactly one child that is later removed.
        /// </summary>
        private void ShowStartupScreen()
        {
            StartupWindow = new ChildWindow();
            StartupWindow.Style = Application.Current.Resources["ChildWindowWithoutTitleBar"] as Style;
            StartupWindow.Width = 740;
            StartupWindow.Height = 401;

            StartupScreen content = new StartupScreen();
            StartupWindow.Content = content;

            // The modal setting blocks interaction with the rest of AppRoot while the startup
            // screen is visible.
            StartupWindow.IsModal = true;
            StartupWindow.WindowStartupLocation = Xceed.Wpf.Toolkit.WindowStartupLocation.Center;
            (Application.Current.MainWindow as MainWindow).AppRoot.Children.Add(StartupWindow);

            // The Closed handler both removes the window from AppRoot and resets the menu state,
            // so it must be attached before Show.
            StartupWindow.Closed += new EventHandler(StartupWindow_Closed);

            // When the startup screen raises startupOpenStatus, the menu is enabled, which lets
            // the user work with a project chosen from the startup screen.
            content.startupOpenStatus += new StartupOpenStatus(startupScreen_startupOpenStatus);

            StartupWindow.Show();
        }

        /// <summary>
        /// Enables the main menu in response to the startup screen's signal.
        /// </summary>
        void startupScreen_startupOpenStatus()
        {
            MainWindowViewModel mainWindowViewModel = this.DataContext as MainWindowViewModel;
            mainWindowViewModel.IsMenuEnable = true;
        }

        /// <summary>
        /// Any IsMenuEnable value set to true by startupOpenStatus is overwritten here with false.
        /// ProjectOpened and NewPlanComplete are the methods here that set it back to true.
        /// </summary>
        void StartupWindow_Closed(object sender, EventArgs e)
        {
            MainWindowViewModel mainWindowViewModel = this.DataContext as MainWindowViewModel;
            mainWindowViewModel.IsMenuEnable = false;

            (Application.Current.MainWindow as MainWindow).AppRoot.Children.Remove(StartupWindow);

            // A null project file name means no project file has been opened or saved, so the file
            // name display is cleared instead of keeping stale text.
            if(AppRepository.Instance.ProjectInfo.FileName==null)
            {
                FileNameTextBlock.Text = "";
            }
        }

        /// <summary>
        /// Only the "link view on" state changes the link view tooltip and menu header; when the
        /// flag is false, the values defined in XAML are left untouched.
        /// </summary>
        public void SetControls()
        {
            MenuItem linkViewMenuItem = LinkViewViewMenuItem;

            if (LocationMapControl._isLinkViewOn == true)
            {
                ToolTipService.SetToolTip(LinkViewToolbarButton, AppResource.LocationMapViewLinkViewOffToolbarButtonToolTip);                
                linkViewMenuItem.Header = AppResource.FileMenuItemViewLinkViewOff;
            }
        }

        /// <summary>
        /// Attaches the handlers for the edit map window and the device tag window that live for
        /// the whole lifetime of this window, as opposed to the per-open subscriptions made
        /// elsewhere.
        /// </summary>
        private void RegisterEventHandlers()
        {
            // Each time the edit map window closes, its floor plan view model is detached and
            // unsubscribed.
            EditMapChildWindow.Closed += new EventHandler(EditMapChildWindow_Closed);
            // Closing the device tag window resets its toolbar tooltip and menu header to their
            // "show" texts.
            LocationMapControl.DeviceTagChildWindow.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(DeviceTagChildWindow_Closing);
        }

        private void DeregisterEventHandlers()
        {
            
        }

        /// <summary>
        /// Reverses the subscription made when the edit map window was opened. Removing a newly
        /// created delegate works because delegate equality compares target and method, so this -=
        /// removes the handler that the += added earlier. Without it, floor plan view models from
        /// earlier edits would keep driving floorPlanViewModel_PropertyChanged.
        /// </summary>
        private void EditMapChildWindow_Closed(object sender, EventArgs e)
        {
            FloorPlanViewModel floorPlanViewModel = EditMapControl.DataContext as FloorPlanViewModel;
            floorPlanViewModel.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(floorPlanViewModel_PropertyChanged);
            EditMapControl.RemoveDataContext();
        }

        /// <summary>
        /// Called after a project is opened. It enables the menu and makes sure the navigator
        /// preview and the device list are visible, marking both as displayed in the session
        /// configuration.
        /// </summary>
        public void ProjectOpened()
        {
            MainWindowViewModel mainWindowViewModel = this.DataContext as MainWindowViewModel;
            mainWindowViewModel.IsMenuEnable = true;

            // The navigator is opened only if it is not already visible, so calling ProjectOpened
            // twice does not show it again or reapply its settings.
            if (LocationMapControl.PreviewWindow.Visibility != Visibility.Visible)
            {
                SessionConfigModel.Instance.DisplayNavigatorWindow = true;

                LocationMapControl.PreviewWindow.Show();
                LocationMapControl.DisplayNavigatorWindowSetting();
            }


            // If the device list is already open, the method stops here, so the existing
            // devicesGrid instance is kept rather than replaced.
            if (LocationMapControl.DeviceListChildWindow.Visibility == Visibility.Visible)
            {
                return;
            }

            // A new LocationMapDevicesList replaces the public devicesGrid field every time the
            // device list window is opened through this path.
            this.devicesGrid = new LocationMapDevicesList();
            SessionConfigModel.Instance.DisplayDeviceListWindow = true;
            LocationMapControl.DeviceListChildWindow.Show();
            LocationMapControl.DisplayDeviceListWindowSetting();
        }

        /// <summary>
        /// Runs before the device tag window closes and only updates the tooltip and menu header;
        /// the close is never cancelled here.
        /// </summary>
        private void DeviceTagChildWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HideDeviceTagWindowSetting();
        }

        /// <summary>
        /// Each open builds a new FloorPlanViewModel over the current floor plan model and
        /// subscribes to it. EditMapChildWindow_Closed removes that subscription again, so at most
        /// one floor plan view model is subscribed at a time.
        /// </summary>
        private void EditMapToolBarButton_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();

            FloorPlanViewModel floorPlanViewModel = new FloorPlanViewModel(AppRepository.Instance.CurrentFloorPlanModel);
            floorPlanViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(floorPlanViewModel_PropertyChanged);
            EditMapControl.SetDataContext(floorPlanViewModel);

            EditMapChildWindow.Focus();
            EditMapChildWindow.Show();
        }

        /// <summary>
        /// Handles floor plan view model notifications. Every property change first closes the
        /// slider popups. "NeedClose" closes the edit window and reapplies the grid settings,
        /// "ChangesApplied" only reapplies them, and any other property name has no further effect.
        /// </summary>
        private void floorPlanViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            menuLeftMouseClicked();
            
            if (e.PropertyName == "NeedClose")
            {
                EditMapChildWindow.Close();
                // Reapplies the shared grid settings to the map after the edit window closes.
                gridSettingsViewModel_OnGridSettingChange(gridSettingsViewModel);
            }
            else if (e.PropertyName == "ChangesApplied")
            {
                // Applies the grid settings while the edit window stays open, so applied floor
                // plan changes are shown with the current grid.
                gridSettingsViewModel_OnGridSettingChange(gridSettingsViewModel);
            }
        }

        /// <summary>
        /// Opacity of the floor plan image on a 0 to 1 scale. The setter keeps _opacity and the map
        /// image's Opacity in step, and ResetMap uses it to restore full opacity (1).
        /// </summary>
        public double FloorPlanOpacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
                LocationMapControl.locationMapImage.Opacity = _opacity;
            }
        }

        /// <summary>
        /// Prepares the device tag window for display: its buttons are disabled, its grid is filled
        /// from the shared location map view model, and the toolbar tooltip switches to the "hide"
        /// text.
        /// </summary>
        private void DisplayDeviceTagWindowSetting()
        {
            locationMapViewModel.DeviceTagViewModel.IsButtonEnable = false;
            locationMapViewModel.DeviceTagViewModel.FillDeviceTagDataGrid();
            ToolTipService.SetToolTip(this.DeviceTagToolbarButton, AppResource.LocationMapViewDeviceTagToolbarButtonHideSettingToolTip);
        }

        /// <summary>
        /// Restores the "show" tooltip and sets the device tag menu header back to its "on" text,
        /// matching a closed device tag window.
        /// </summary>
        private void HideDeviceTagWindowSetting()
        {
            ToolTipService.SetToolTip(this.DeviceTagToolbarButton, AppResource.LocationMapViewDeviceTagToolbarButtonShowSettingToolTip);
            (Application.Current.MainWindow as MainWindow).DeviceTagViewMenuItem.Header = AppResource.FileMenuItemViewDeviceTagOn;
        }

        /// <summary>
        /// Wrapper that syncs the grid settings view model with _displayGridLines when the grid
        /// window is visible.
        /// </summary>
        private void DisplayGridWindowSetting()
        {
            ChangeGridSettingWindow();
        }
        /// <summary>
        /// Sets the navigator toolbar tooltip while the navigator is shown.
        /// </summary>
        private void DisplayNavigatorWindowSetting() 
        {
            ToolTipService.SetToolTip(this.NavigatorToolbarButton, AppResource.FileMenuItemViewNavigatorOff);
        }
        /// <summary>
        /// Restores the navigator toolbar tooltip that offers to show the navigator.
        /// </summary>
        private void HideNavigatorWindowSetting() 
        {
            ToolTipService.SetToolTip(this.NavigatorToolbarButton, AppResource.LocationMapViewNavigatorToolbarButtonShowNavigatorToolTip);
        }


        /// <summary>
        /// The toolbar button toggles the opacity slider popup: it closes the popup if it is
        /// visible and builds a new one otherwise.
        /// </summary>
        private void OpacityToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            if (OpacitySliderChildWindow.Visibility == Visibility.Visible)
            {
                OpacitySliderChildWindow.Close();
                
            }
            else
            {
                ShowOpacitySliderBar();  
            }
        }

        /// <summary>
        /// Anchors the zoom popup near the bottom-right corner, 98 pixels from the right edge and
        /// 68 from the bottom. For example, with a window 1280 wide and a popup 60 wide, Left =
        /// 1280 - 60 - 98 = 1122.
        /// </summary>
        public void SetZoomSliderWindow()
        {
            ZoomSliderChildWindow.Left = this.ActualWidth - ZoomSliderChildWindow.Width - _boundLocX;
            ZoomSliderChildWindow.Top = this.ActualHeight - ZoomSliderChildWindow.Height - _boundLocY;
            
        }
        /// <summary>
        /// The opacity popup uses a fixed Left of 165 but the same bottom offset as the zoom popup,
        /// so both sit at the same height.
        /// </summary>
        public void SetOpacitySliderWindow()
        {
            OpacitySliderChildWindow.Left = 165;
            OpacitySliderChildWindow.Top = this.ActualHeight - OpacitySliderChildWindow.Height - _boundLocY;
            
        }
        /// <summary>
        /// Builds a new vertical slider each time the popup opens. The slider maps the 0 to 1
        /// opacity onto 0 to 100, so an opacity of 0.75 starts the slider at 75. The ValueChanged
        /// handler is attached after the initial value is set, so opening the popup does not itself
        /// raise OpacitySliderControl_ValueChanged or mark the floor plan as changed.
        /// </summary>
        private void ShowOpacitySliderBar()
        {
            // Closes any slider popup already open first, so the zoom and opacity popups are never
            // shown together from this path.
            menuLeftMouseClicked();
            
            SetOpacitySliderWindow();
            opacityVerticalSlider = new VerticalSliderControl();
            opacityVerticalSlider.SliderControl.HorizontalAlignment = HorizontalAlignment.Center;
            // The stored opacity is scaled by 100 to match the 0 to 100 slider range set on the
            // next lines.
            opacityVerticalSlider.SliderControl.Value = (_opacity) * 100;
            opacityVerticalSlider.SliderControl.Minimum = 0;
            opacityVerticalSlider.SliderControl.Maximum = 100;
            opacityVerticalSlider.SliderControl.SmallChange = 1;
            opacityVerticalSlider.SliderControl.LargeChange = 1;
            // Handlers that apply changes and close on a key press are attached only after the
            // slider's range and initial value are in place.
            opacityVerticalSlider.SliderControl.ValueChanged += new RoutedPropertyChangedEventHandler<double>(OpacitySliderControl_ValueChanged);
            opacityVerticalSlider.SliderControl.KeyDown += new KeyEventHandler(OpacitySliderControl_KeyDown);
            // Focusing the slider once it has loaded sends Return and Escape straight to
            // OpacitySliderControl_KeyDown without an extra click.
            opacityVerticalSlider.SliderControl.Loaded += new RoutedEventHandler(OpacitySliderControl_Loaded);
            OpacitySliderChildWindow.Content = opacityVerticalSlider;
            OpacitySliderChildWindow.Show();
        }

        /// <summary>
        /// Gives keyboard focus to the slider that raised Loaded, which is the one just placed in
        /// the popup.
        /// </summary>
        private void OpacitySliderControl_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as Slider).Focus();
        }
        /// <summary>
        /// Releases the pressed state of the opacity toolbar button. The null check covers the case
        /// where the button does not exist.
        /// </summary>
        private void _opacityOverLay_Closed(object sender, EventArgs e)
        {
            if (OpacityToolbarButton == null)
            {
                return;
            }
            OpacityToolbarButton.Pressed = false;
        }

        /// <summary>
        /// Closes the opacity overlay when one is set; a null overlay makes this call do nothing.
        /// </summary>
        private void HideOpacitySliderBar()
        {
            if (_opacityOverLay != null)
            {
                _opacityOverLay.Close();
            }
        }

        /// <summary>
        /// Converts the slider's 0 to 100 value back to 0 to 1; for example, 35 becomes 0.35. It
        /// writes both the image opacity and _opacity, with the same effect as the FloorPlanOpacity
        /// setter, and marks the repository's floor plan status as changed.
        /// </summary>
        private void OpacitySliderControl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            LocationMapControl.locationMapImage.Opacity = e.NewValue / 100;
            _opacity = e.NewValue / 100;

            AppRepository.Instance.FloorPlanStatus = FloorPlanStatusEnum.FLOORPLAN_HASCHANGED;
        }

        /// <summary>
        /// Return or Escape closes the opacity popup; the slider value stays at whatever it was
        /// last changed to.
        /// </summary>
        private void OpacitySliderControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                OpacitySliderChildWindow.Close();
            }
        }

        /// <summary>
        /// Dialog-based alternative to the opacity popup, opened from the map menu. A new control
        /// and view model are created for every open, and the slider and SetCurrentOpacityValue are
        /// both initialised from the stored opacity. The slider receives 0 to 100, while
        /// SetCurrentOpacityValue receives the raw 0 to 1 value.
        /// </summary>
        public void ShowOpacityWindow()
        {
            menuLeftMouseClicked();
            
            LocationMapOpacity locationMapOpacityControl = new LocationMapOpacity();
            LocationMapOpacityViewModel locationMapOpacityViewModel = new LocationMapOpacityViewModel();
            locationMapOpacityControl.DataContext = locationMapOpacityViewModel;
            (Application.Current.MainWindow as MainWindow).LocationMapOpacityChildWindow.Content = locationMapOpacityControl;

              locationMapOpacityControl.OpacitySlider.Value = (_opacity) * 100;
            locationMapOpacityControl.OpacitySlider.Minimum = 0;
            locationMapOpacityControl.OpacitySlider.Maximum = 100;
            locationMapOpacityControl.OpacitySlider.SmallChange = 1;
            locationMapOpacityControl.OpacitySlider.LargeChange = 1;

             locationMapOpacityControl.SetCurrentOpacityValue(_opacity);
            // Subscribes to the view model created on this call, so each dialog instance reports
            // only through its own view model.
            locationMapOpacityViewModel.OpacityChanged += new EventHandler<OpacityChangedEventArgs>(LocationMapOpacityViewModel_OpacityChanged);
            (Application.Current.MainWindow as MainWindow).LocationMapOpacityChildWindow.Focus();
            (Application.Current.MainWindow as MainWindow).LocationMapOpacityChildWindow.Show();
        }

        /// <summary>
        /// The view model reports opacity on a 0 to 100 scale; for example, 60 becomes 0.6. The
        /// chained assignment updates both the image and _opacity, and the floor plan is then
        /// marked as changed.
        /// </summary>
        private void LocationMapOpacityViewModel_OpacityChanged(object sender, OpacityChangedEventArgs e)
        {
            LocationMapControl.locationMapImage.Opacity = _opacity = e.Opacity/100;
            AppRepository.Instance.FloorPlanStatus = FloorPlanStatusEnum.FLOORPLAN_HASCHANGED;
        }

        /// <summary>
        /// The toolbar button shares the save prompt and new-plan flow of the File menu through
        /// MenuItemNewFile.
        /// </summary>
        private void NewFileToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            MenuItemNewFile();
        }

        /// <summary>
        /// Saves through the map control without asking first.
        /// </summary>
        private void SaveFileToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            LocationMapControl.SaveProject();
        }

        /// <summary>
        /// Always goes through the map control's save-as path, even when the project already has a
        /// file name.
        /// </summary>
        private void SaveFileAsToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            LocationMapControl.SaveNewProject();
        }

        /// <summary>
        /// Read-only view of the current floor plan opacity on the 0 to 1 scale.
        /// </summary>
        public double GetOpacity
        {
            get
            {
                return this._opacity;
            }
        }

        /// <summary>
        /// The toolbar button generates the report directly, without the missing-antenna check that
        /// the Actions menu item runs through ShowNoAccessoriesView.
        /// </summary>
        private void NetworkReportToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            GenerateNetworkReport();
        }

        /// <summary>
        /// Like the network report button, this opens the bill of materials format choice directly,
        /// without the accessory check.
        /// </summary>
        private void BOMReportToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            GenerateBillOfMaterial();
        }

        /// <summary>
        /// Generates the network report. If a zoom is applied, the map is first reset to zoom 1 and
        /// its links are redrawn, so the border sizes read below are the zoom-1 sizes.
        /// </summary>
        private void GenerateNetworkReport()
        {
            menuLeftMouseClicked();
            
            if (SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.IsZoomApplied == true)
            {
                LocationMapControl.Zoom(1);
                LocationMapControl.RedrawLinks();
            }

            // Any report already open is closed before NetworkReport.Instance is read again, so a
            // new request replaces the report that was showing.
            NetworkReport networkReport = NetworkReport.Instance;
            if(networkReport != null)
            {
                networkReport.Close();
            }

            networkReport = NetworkReport.Instance;
            // The report receives the map's parent element and its background border size before
            // it is shown.
            networkReport.LocationMapParent = this.LocationMapControl.GetlocationMapParent;
            networkReport.LocationMapImageBackGroundBorderActualWidth = this.LocationMapControl.LocationMapImageBackGroundBorderActualWidth;
            networkReport.LocationMapImageBackGroundBorderActualHeight = this.LocationMapControl.LocationMapImageBackGroundBorderActualHeight;

            networkReport.Show();
        }

        /// <summary>
        /// Checks for devices whose primary radio has no antenna before producing a report. Devices
        /// that are missing one are gathered under keys 1, 2, 3 and so on. If there are none, the
        /// report runs at once; otherwise the list is shown, and the report runs only if the user
        /// chooses to proceed. For example, with three devices where only the second lacks an
        /// antenna, the collection is {1: second device}.
        /// </summary>
        private void ShowNoAccessoriesView(ReportType reportType)
        {
            Dictionary<int, DeviceModel> missingDeviceCollection = new Dictionary<int, DeviceModel>();
            // Keys start at 1 and increase with each missing device, so every Add uses a new key
            // and cannot fail on a duplicate.
            int missingCount = 1;

            bool useItem;
            
            foreach (DeviceModel device in AppRepository.Instance.DeviceDictionary.Values)
            {
                useItem = true;

                // A device counts as missing only when its radio metadata says no antenna is
                // included and no antenna is assigned. A radio with a built-in antenna passes even
                // when Antenna is null.
                if (!device.PrimaryRadio.RadioMetadata.HasAntennaIncluded && device.PrimaryRadio.Antenna == null)
                {
                    useItem = false;
                }
                
                if (useItem == false)
                {
                    missingDeviceCollection.Add(missingCount++, device);
                }
            }

            // No missing devices means the dialog is skipped and the requested report is generated
            // immediately.
            if (missingDeviceCollection.Count == 0)
            {
                if (reportType == ReportType.Network)
                {
                    GenerateNetworkReport();
                }
                else if (reportType == ReportType.BOM)
                {
                    GenerateBillOfMaterial();
                }

                
                return;
            }
            NoAccessoriesDeviceListViewModel noAccessoriesDeviceListViewModel = new NoAccessoriesDeviceListViewModel(missingDeviceCollection);
            // The lambda captures reportType and this call's view model, and is stored in the
            // handler field so that UnsubcribeEvent can remove the exact same delegate instance. A
            // new lambda would not compare equal, so it could not be removed.
            handler = new EventHandler((sender, e) =>
            {
                // IsProceed holds the user's choice in the dialog; any other value closes the
                // dialog without producing a report.
                if (noAccessoriesDeviceListViewModel.IsProceed == true)
                {
                    if (reportType == ReportType.Network)
                    {
                        GenerateNetworkReport();
                    }
                    else if (reportType == ReportType.BOM)
                    {
                        GenerateBillOfMaterial();
                    }
                }

                // Removing the handler after each close makes it fire once, so a later close of
                // the same child window does not repeat this report request.
                UnsubcribeEvent();                
            });
            NoAccessoriesDevicesList control = new NoAccessoriesDevicesList();
            (Application.Current.MainWindow as MainWindow).NoAccessoriesDevicesListChildWindow.Content = control; 
            (Application.Current.MainWindow as MainWindow).NoAccessoriesDevicesListChildWindow.DataContext = noAccessoriesDeviceListViewModel;            
            (Application.Current.MainWindow as MainWindow).NoAccessoriesDevicesListChildWindow.Closed += handler;
            (Application.Current.MainWindow as MainWindow).NoAccessoriesDevicesListChildWindow.Show();
        }

        /// <summary>
        /// Detaches whichever delegate is currently stored in the handler field from the accessory
        /// window's Closed event.
        /// </summary>
        private void UnsubcribeEvent()
        {
            (Application.Current.MainWindow as MainWindow).NoAccessoriesDevicesListChildWindow.Closed -= handler;
        }

        /// <summary>
        /// Before opening a project, asks whether unsaved changes should be saved. Yes saves first
        /// and opens only if the save reports success, No opens without saving, and Cancel does
        /// nothing. The prompt text is formatted with the file name, or with the untitled
        /// placeholder when there is no file yet.
        /// </summary>
        private void OpenFileToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            if (LocationMapControl.IsSaveRequired())
            {
                String message = AppResource.LocationMapViewFileSavePromptMessage;
                if (AppRepository.Instance.ProjectInfo.FileName != null)
                {
                    message = String.Format(message, AppRepository.Instance.ProjectInfo.FileName);
                }
                else
                {
                    message = String.Format(message, AppResource.CurrentProjectFileNameUntitled);
                }

                MessageBoxResult result = TORTARIX.Helpers.CommonHelper.ShowMessageBox(message, MessageBoxButton.YesNoCancel);

                switch (result)
                {
                    case MessageBoxResult.Yes:

                        bool saveReturn= LocationMapControl.SaveProject();
                        if (saveReturn == true)
                        {
                            LocationMapControl.OpenProject();
                        }

                        break;

                    case MessageBoxResult.No:
                        LocationMapControl.OpenProject();
                        break;

                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            else
            {
                LocationMapControl.OpenProject();
            }
        }

        /// <summary>
        /// Toolbar entry point for the same toggle the View menu uses.
        /// </summary>
        private void GridToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            MenuItemGrid();
        }

        /// <summary>
        /// Toggles the device list window. Opening it always creates a new devicesGrid and marks
        /// the list as displayed in the session configuration.
        /// </summary>
        private void DeviceListToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();

            if (LocationMapControl.DeviceListChildWindow.Visibility == Visibility.Visible)
            {
                LocationMapControl.DeviceListChildWindow.Close();
            }
            else
            {
                this.devicesGrid = new LocationMapDevicesList();
                SessionConfigModel.Instance.DisplayDeviceListWindow = true;
                LocationMapControl.DeviceListChildWindow.Show();
                LocationMapControl.DisplayDeviceListWindowSetting();
            }
        }

        /// <summary>
        /// Shared with the View menu through ToggleLinkView, so tooltip and header stay consistent
        /// whichever control was used.
        /// </summary>
        private void LinkViewToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleLinkView();
        }

        private void RFViewToolbarButton_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Focuses the new zoom slider as soon as it has loaded, so Return and Escape reach
        /// ZoomSliderControl_KeyDown.
        /// </summary>
        private void ZoomSliderControl_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as Slider).Focus();
        }

        /// <summary>
        /// Order matters here: the grid is reset before zooming and the links are redrawn after it.
        /// The grid settings are then reapplied from the main window's shared view model, so grid
        /// lines are rebuilt for the new zoom factor.
        /// </summary>
        private void ZoomSliderControl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            LocationMapControl.ResetGrid();
            LocationMapControl.Zoom(e.NewValue);
            LocationMapControl.RedrawLinks();
            (Application.Current.MainWindow as MainWindow).gridSettingsViewModel_OnGridSettingChange((Application.Current.MainWindow as MainWindow).GetGridSettingsViewModel);
        }

        /// <summary>
        /// Return or Escape closes the zoom popup and keeps the last zoom applied.
        /// </summary>
        private void ZoomSliderControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                ZoomSliderChildWindow.Close();
            }
        }

        /// <summary>
        /// Builds a new zoom slider from 1 to 10, matching the 1x to 10x factors of the Zoom menu,
        /// with its initial value taken from the session's zoom preference. The ValueChanged
        /// handler is attached after that value is set, so opening the popup does not re-zoom the
        /// map.
        /// </summary>
        public void ShowZoomSliderBar()
        {
            menuLeftMouseClicked();
            
            SetZoomSliderWindow();
            verticalSliderControl = new VerticalSliderControl();
            verticalSliderControl.SliderControl.HorizontalAlignment = HorizontalAlignment.Center;
            verticalSliderControl.SliderControl.Value = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.Zoom;
            verticalSliderControl.SliderControl.Minimum = 1;
            verticalSliderControl.SliderControl.Maximum = 10;
            verticalSliderControl.SliderControl.SmallChange = 1;
            verticalSliderControl.SliderControl.LargeChange = 1;
            verticalSliderControl.SliderControl.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ZoomSliderControl_ValueChanged);
            verticalSliderControl.SliderControl.KeyDown += new KeyEventHandler(ZoomSliderControl_KeyDown);
            
            verticalSliderControl.SliderControl.Loaded+=new RoutedEventHandler(ZoomSliderControl_Loaded);
            ZoomSliderChildWindow.Content = verticalSliderControl;
            ZoomSliderChildWindow.Show();
        }
        
        /// <summary>
        /// Toggles the zoom popup in the same way as the opacity toolbar button.
        /// </summary>
        private void ZoomToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            if (ZoomSliderChildWindow.Visibility == Visibility.Visible)
            {
                ZoomSliderChildWindow.Close();
                 
            }
            else
            {
                ShowZoomSliderBar();
            }
        }

        /// <summary>
        /// The navigator toolbar button and both navigator menu handlers all go through
        /// MenuItemNavigator.
        /// </summary>
        private void NavigatorToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            MenuItemNavigator();
        }

        /// <summary>
        /// The device tag toolbar button shares MenuItemDeviceTag with the View menu.
        /// </summary>
        private void DeviceTagToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            MenuItemDeviceTag();
        }

        /// <summary>
        /// Starts a new project. The -= before each += keeps exactly one subscription across
        /// repeated calls, since removing a handler that is not attached does nothing. Because Show
        /// does not block, the global model, the map view and the selections below are reset while
        /// the new-plan window is already on screen.
        /// </summary>
        private void CreateNewProject()
        {
            NewProjectChildWindow.Closed -= new EventHandler(_designNewWindow_Closed);
            NewProjectChildWindow.Closed += new EventHandler(_designNewWindow_Closed);
            // A new plan container is created on every call, so its button and completion handlers
            // belong to that single instance.
            Views.NewPlan.NewPlanContainer control = new Views.NewPlan.NewPlanContainer();
            control.CloseImageButton.Click += new RoutedEventHandler(CloseImageButton_Click);
            control.NewPlanComplete += new EventHandler(NewPlanComplete);
            NewProjectChildWindow.Content = control;

            NewProjectChildWindow.MouseRightButtonDown -= new MouseButtonEventHandler(_designNewWindow_MouseRightButtonDown);
            NewProjectChildWindow.MouseRightButtonDown += new MouseButtonEventHandler(_designNewWindow_MouseRightButtonDown);
            NewProjectChildWindow.Show();

            // After the global model is reset, the map is set back to full opacity and zoom 1 and
            // the floor plan is marked unchanged, so the empty project does not trigger a save
            // prompt.
            AppRepository.Instance.ResetGlobalModel();
            ResetMap();
            AppRepository.Instance.FloorPlanStatus = FloorPlanStatusEnum.FLOORPLAN_HASNOTCHANGED;

            AppRepository.Instance.SelectedModels.Clear();
            // The device grid is told to refresh its source once the selected models have been
            // cleared.
            LocationMapControl.devicesGrid.ChangeSource();
            AppRepository.Instance.SelectedProductLine = null;
            AppRepository.Instance.ProjectInfo.FilePath = null;
        }

        /// <summary>
        /// When the new-plan window closes, a completed plan leaves the floor plan marked
        /// unchanged, and an incomplete one sets FLOORPLAN_NEWROOM. Content of any other type
        /// leaves the status as it is.
        /// </summary>
        void _designNewWindow_Closed(object sender, EventArgs e)
        {
            if (NewProjectChildWindow.Content is Views.NewPlan.NewPlanContainer)
            {
                if ((NewProjectChildWindow.Content as Views.NewPlan.NewPlanContainer).IsPlanCompleted == true)
                {
                    AppRepository.Instance.FloorPlanStatus = FloorPlanStatusEnum.FLOORPLAN_HASNOTCHANGED;
                    
                }
                else
                {
                    AppRepository.Instance.FloorPlanStatus = FloorPlanStatusEnum.FLOORPLAN_NEWROOM;
                }
            }
        }

        /// <summary>
        /// Closing the new-plan window with its close button disables the menu.
        /// </summary>
        private void CloseImageButton_Click(object sender, RoutedEventArgs e)
        {
            NewProjectChildWindow.Close();
            MainWindowViewModel mainWindowViewModel = this.DataContext as MainWindowViewModel;
            mainWindowViewModel.IsMenuEnable = false;
        }

        /// <summary>
        /// Completing a new plan closes its window and enables the menu. It then syncs the grid and
        /// device tag settings with the visibility of those windows, and shows the navigator and
        /// device list in the same way ProjectOpened does.
        /// </summary>
        private void NewPlanComplete(object sender, EventArgs e)
        {
            NewProjectChildWindow.Close();
            MainWindowViewModel mainWindowViewModel = this.DataContext as MainWindowViewModel;
            mainWindowViewModel.IsMenuEnable = true;

            if (LocationMapControl.GridSettingsChildWindow.Visibility == Visibility.Visible)
            {
                LocationMapControl.DisplayGridWindowSetting();
            }
            else
            {
                LocationMapControl.HideGridWindowSetting();
            }

            if (LocationMapControl.DeviceTagChildWindow.Visibility == Visibility.Visible)
            {
                LocationMapControl.DisplayDeviceTagWindowSetting();
            }
            else
            {
                LocationMapControl.HideDeviceTagWindowSetting();
            }

            if (LocationMapControl.PreviewWindow.Visibility != Visibility.Visible)
            {
                SessionConfigModel.Instance.DisplayNavigatorWindow = true;

                LocationMapControl.PreviewWindow.Show();
                LocationMapControl.DisplayNavigatorWindowSetting();
            }


            // If the device list is already visible, its existing devicesGrid is kept and nothing
            // more is done.
            if (LocationMapControl.DeviceListChildWindow.Visibility == Visibility.Visible)
            {
                return;
            }

            this.devicesGrid = new LocationMapDevicesList();
            SessionConfigModel.Instance.DisplayDeviceListWindow = true;
            LocationMapControl.DeviceListChildWindow.Show();
            LocationMapControl.DisplayDeviceListWindowSetting();
        }

        /// <summary>
        /// Marking right clicks as handled inside the new-plan window stops them from being routed
        /// any further.
        /// </summary>
        void _designNewWindow_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Same Yes/No/Cancel save prompt as opening a project, but each accepted branch ends in
        /// CreateNewProject. With Yes, the new project is created only if SaveProject returns true.
        /// </summary>
        private void MenuItemNewFile()
        {
            menuLeftMouseClicked();
            
            if (LocationMapControl.IsSaveRequired())
            {
                String message = AppResource.LocationMapViewFileSavePromptMessage;
                if (AppRepository.Instance.ProjectInfo.FileName != null)
                {
                    message = String.Format(message, AppRepository.Instance.ProjectInfo.FileName);
                }
                else
                {
                    message = String.Format(message, AppResource.CurrentProjectFileNameUntitled);
                }
                MessageBoxResult result = TORTARIX.Helpers.CommonHelper.ShowMessageBox(message, MessageBoxButton.YesNoCancel);
                                          

                switch (result)
                {
                    case MessageBoxResult.Yes:

                        bool saveReturn = LocationMapControl.SaveProject();
                        if (saveReturn == true)
                        {
                            CreateNewProject();
                        }

                        break;

                    case MessageBoxResult.No:
                        CreateNewProject();
                        break;

                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            else
            {
                CreateNewProject();
            }
        }


		/// <summary>
		/// Runs actionFunction directly when nothing needs saving; otherwise shows the custom save
		/// prompt. BeginInvoke queues the action on the dispatcher, so it runs after the current
		/// handler returns rather than inline. A null action does nothing.
		/// </summary>
		public void ShowSaveConfirmationMessageBox(EventHandler closedEventHandler, Action actionFunction)
		{
			if (IsSaveRequired() == true)
			{
				ShowConfirmationMessageBox(closedEventHandler, actionFunction);
			}
			else
			{
				if (actionFunction != null)
				{
					this.Dispatcher.BeginInvoke(actionFunction);
				}
			}
		}

		/// <summary>
		/// Shows the confirmation message box.
		/// </summary>
		/// <param name="closedEventHandler">The closed event handler.</param>
		/// <param name="actionFunction">The action to execute after the message box has been closed.</param>
		public void ShowConfirmationMessageBox(EventHandler closedEventHandler, Action actionFunction)
		{
			// The resource text has a placeholder that is filled with the current file name, or
			// with the untitled text when the project has no file name.
			string message = AppResource.LocationMapViewFileSavePromptMessage;

			if (AppRepository.Instance.ProjectInfo.FileName != null)
			{
				message = String.Format(message, AppRepository.Instance.ProjectInfo.FileName);
			}
			else
			{
				message = String.Format(message, AppResource.CurrentProjectFileNameUntitled);
			}

			// Each remove-then-add pair keeps exactly one subscription per button and for
			// closedEventHandler, however many times the box is shown. A null closedEventHandler
			// adds nothing.
			CustomMessageBoxControl.YesButton.Click -= new RoutedEventHandler(YesButton_Click);
			CustomMessageBoxControl.YesButton.Click += new RoutedEventHandler(YesButton_Click);
			CustomMessageBoxControl.NoButton.Click -= new RoutedEventHandler(NoButton_Click);
			CustomMessageBoxControl.NoButton.Click += new RoutedEventHandler(NoButton_Click);
			CustomMessageBoxControl.CancelButton.Click -= new RoutedEventHandler(CancelButton_Click);
			CustomMessageBoxControl.CancelButton.Click += new RoutedEventHandler(CancelButton_Click);
			CustomMessageBoxChildWindow.Closed -= closedEventHandler;
			CustomMessageBoxChildWindow.Closed += closedEventHandler;

			CustomMessageBoxControl.MessageTextBlock.Text = message;
			// The action is stored on the message box control for this prompt.
			CustomMessageBoxControl.ActionFunction = actionFunction;

			CustomMessageBoxChildWindow.Show();
        }

		/// <summary>
		/// Each button records its result on the control before closing the window, so the result
		/// is already set when the Closed handlers run.
		/// </summary>
		private void YesButton_Click(object sender, RoutedEventArgs e)
		{
			CustomMessageBoxControl.MessageDialogResult =  MessageBoxResult.Yes;
			CustomMessageBoxChildWindow.Close();
		}
		private void NoButton_Click(object sender, RoutedEventArgs e)
		{
			CustomMessageBoxControl.MessageDialogResult = MessageBoxResult.No;
			CustomMessageBoxChildWindow.Close();
		}
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			CustomMessageBoxControl.MessageDialogResult = MessageBoxResult.Cancel;
			CustomMessageBoxChildWindow.Close();
		}



        /// <summary>
        /// Check if its required to save the project based on the locationmap status
        /// </summary>
        /// <returns></returns>
        private Boolean IsSaveRequired()
        {
            // Only FLOORPLAN_HASCHANGED on the current location map model counts as unsaved; every
            // other status, including FLOORPLAN_NEWROOM, returns false.
            if (AppRepository.Instance.CurrentLocationMapModel.FloorPlanStatus == FloorPlanStatusEnum.FLOORPLAN_HASCHANGED)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Passes the optional callback through to the map control's save.
        /// </summary>
        private void SaveProject(Action function = null)
        {
            LocationMapControl.SaveProject(function);
        }

        /// <summary>
        /// Passes the optional callback through to the map control's save-as.
        /// </summary>
        private void SaveNewProject(Action function = null)
        {
            LocationMapControl.SaveNewProject(function);
        }

        void fileSave_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Removes itself from the custom message box's Closed event, so a caller that passes this
        /// method as closedEventHandler has it run once per prompt.
        /// </summary>
        public void customMessageBox_Closed(object sender, EventArgs e)
        {
            CustomMessageBoxChildWindow.Closed -= customMessageBox_Closed;
        }

        /// <summary>
        /// Flips link visibility. When turned on, each link line is shown unless its
        /// NetworkLinkModel has LinkQuality.NoLink. When turned off, every line is collapsed. The
        /// tooltip and menu header always describe the opposite action.
        /// </summary>
        private void ToggleLinkView()
        {
            menuLeftMouseClicked();

            LocationMapControl._isLinkViewOn = LocationMapControl._isLinkViewOn ? false : true;
            MenuItem linkViewMenuItem = LinkViewViewMenuItem;
            
            if (LocationMapControl._isLinkViewOn == true)
            {
                ToolTipService.SetToolTip(LinkViewToolbarButton, AppResource.LocationMapViewLinkViewOffToolbarButtonToolTip);
                
                linkViewMenuItem.Header = AppResource.FileMenuItemViewLinkViewOff;

                // Each line's Tag is cast to NetworkLinkModel to read its link quality, so the
                // lines in this dictionary are expected to carry that model.
                foreach (Line lineItem in LocationMapControl._linkLineDictionary.Values)
                {
                    if ((lineItem.Tag as NetworkLinkModel).LinkQuality != LinkQuality.NoLink)
                    {
                        lineItem.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        lineItem.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
            else
            {
                ToolTipService.SetToolTip(LinkViewToolbarButton, AppResource.LocationMapViewLinkViewOnToolbarButtonToolTip);
                linkViewMenuItem.Header = AppResource.FileMenuItemViewLinkViewOn;

                // ToList copies the values before updating them, and every line is collapsed
                // whatever its quality.
                LocationMapControl._linkLineDictionary.Values.ToList().ForEach(l => l.Visibility = System.Windows.Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Uses IsVisible rather than Visibility, so a window whose ancestors are hidden counts as
        /// closed and is shown again.
        /// </summary>
        private void MenuItemDeviceTag()
        {
            menuLeftMouseClicked();
            
            if (LocationMapControl.DeviceTagChildWindow.IsVisible == true)
            {
                LocationMapControl.DeviceTagChildWindow.Close();
            }
            else
            {
                LocationMapControl.DeviceTagChildWindow.Show();
                LocationMapControl.DisplayDeviceTagWindowSetting();
            }
        }

        /// <summary>
        /// Opens the BOM format choice with a new view and view model. Its Closed handler is
        /// attached after Show and kept single by the remove-then-add pair.
        /// </summary>
        private void GenerateBillOfMaterial()
        {
            menuLeftMouseClicked();
            
            BOMFormatSelectionView control = new BOMFormatSelectionView();
            BOMFormatSelectionViewModel bomFormatSelectionViewModel = new BOMFormatSelectionViewModel();
            BOMChildWindow.Content = control;
            BOMChildWindow.DataContext = bomFormatSelectionViewModel;
            BOMChildWindow.Focus();
            BOMChildWindow.Show();
            BOMChildWindow.Closed -= new EventHandler(BOMChildWindow_Closed);
            BOMChildWindow.Closed += new EventHandler(BOMChildWindow_Closed);
        }

        /// <summary>
        /// Reads the choice from the closed window's view model. It stops only when IsCancel is
        /// true and IsOk is false. Otherwise the selected format is stored on the map control: the
        /// CSV resource value produces the CSV report, "Other" reopens the report window, and any
        /// other value does nothing more.
        /// </summary>
        private void BOMChildWindow_Closed(object sender, EventArgs e)
        {
            BOMFormatSelectionViewModel bomFormatSelectionViewModel = (sender as ChildWindow).DataContext as BOMFormatSelectionViewModel;
            if (bomFormatSelectionViewModel.IsCancel == true && bomFormatSelectionViewModel.IsOk == false)
            {
                return;
            }
            LocationMapControl._bomFormat = bomFormatSelectionViewModel.SelectedItem;
            if (LocationMapControl._bomFormat == AppResource.CSVFile)
            {
                LocationMapControl.report_GenerateCSVFormatBOMReport();
            }
            else if (LocationMapControl._bomFormat == "Other")
            {
                // An open report is closed before Instance is read again, so a new request
                // replaces the report that was showing.
                BillOfMaterialReport billOfMaterialReport = BillOfMaterialReport.Instance;
                if(billOfMaterialReport!=null)
                {
                    billOfMaterialReport.Close();
                }
                billOfMaterialReport = BillOfMaterialReport.Instance;
                
                billOfMaterialReport.Show();
            }
        }

        /// <summary>
        /// Toggles the navigator preview; opening it also sets DisplayNavigatorWindow and applies
        /// the map control's navigator settings.
        /// </summary>
        private void MenuItemNavigator()
        {
            menuLeftMouseClicked();
            
            if (LocationMapControl.PreviewWindow.Visibility == Visibility.Visible)
            {
                LocationMapControl.PreviewWindow.Close();
            }
            else
            {
                SessionConfigModel.Instance.DisplayNavigatorWindow = true;

                LocationMapControl.PreviewWindow.Show();
                LocationMapControl.DisplayNavigatorWindowSetting();
            }
        }

        /// <summary>
        /// Returns the map to its default view. Going through FloorPlanOpacity updates the image as
        /// well as _opacity, then the map is zoomed back to 1.
        /// </summary>
        public void ResetMap() 
        {
            FloorPlanOpacity = 1;

            LocationMapControl.Zoom(1);
        }

		/// <summary>
		/// Toggles the grid settings window. When it opens, the window is bound to the shared
		/// gridSettingsViewModel and the change event is subscribed once. The window's visibility
		/// after Show decides whether the display or hide settings are applied.
		/// </summary>
		public void MenuItemGrid()
		{
			menuLeftMouseClicked();
			
			if (LocationMapControl.GridSettingsChildWindow.Visibility == Visibility.Visible)
			{
				LocationMapControl.GridSettingsChildWindow.Close();
			}
			else
			{
				LocationMapControl.GridSettingsChildWindow.DataContext = gridSettingsViewModel;
                gridSettingsViewModel.OnGridSettingChange -= gridSettingsViewModel_OnGridSettingChange;
                gridSettingsViewModel.OnGridSettingChange += gridSettingsViewModel_OnGridSettingChange;
				LocationMapControl.GridSettingsChildWindow.Show();

				if (LocationMapControl.GridSettingsChildWindow.Visibility == Visibility.Visible)
				{
					LocationMapControl.DisplayGridWindowSetting();
				}
				else
				{
					LocationMapControl.HideGridWindowSetting();
				}
			}
		}

        /// <summary>
        /// Copies the grid settings into both the map control and the local fields, then shows or
        /// hides the grid lines. A null colour falls back to opaque black "#FF000000" (alpha FF,
        /// red, green and blue 00) in both places.
        /// </summary>
        public void gridSettingsViewModel_OnGridSettingChange(GridSettingsViewModel GridSettingsViewModel)
        {
            LocationMapControl.GridLineColor = GridSettingsViewModel.GridLineColor;
            _gridLineColor = GridSettingsViewModel.GridLineColor;
            if (_gridLineColor == null)
            {
                _gridLineColor = "#FF000000";
                LocationMapControl.GridLineColor = "#FF000000";
            }
            _displayGridLines = GridSettingsViewModel.IsDisplayGrid;
            LocationMapControl.DisplayGridLines = GridSettingsViewModel.IsDisplayGrid;
            ApplyGridSetting();
        }

        /// <summary>
        /// While the grid window is visible, pushes the last applied display flag back into the
        /// view model so the window shows what the map actually draws.
        /// </summary>
        private void ChangeGridSettingWindow()
        {
            if (LocationMapControl.GridSettingsChildWindow.Visibility == Visibility.Visible)
            {
                if (_displayGridLines)
                {
                    gridSettingsViewModel.IsDisplayGrid = true;
                }
                else
                {
                    gridSettingsViewModel.IsDisplayGrid = false;
                }
            }
        }

        /// <summary>
        /// Shows or hides grid lines according to the flag stored by the last grid settings change.
        /// </summary>
        private void ApplyGridSetting()
        {
            if (_displayGridLines)
            {
                LocationMapControl.ShowGridLines();
            }
            else
            {
                LocationMapControl.HideGridLines();
            }
        }

		/// <summary>
		/// Returns the current <see cref="GridSettingsViewModel"/>.
		/// </summary>
		public GridSettingsViewModel GetGridSettingsViewModel
		{
			get { return gridSettingsViewModel; }
		}

		private const string NameSpace = "TORTARIX";
		private const string ClassName = "MainWindow";

		/// <summary>
		/// Holds the one-shot Closed handler built in ShowNoAccessoriesView so it can be removed
		/// again after it runs.
		/// </summary>
		private EventHandler handler;
		/// <summary>
		/// Replaced with a new list each time the device list window is opened from this class.
		/// </summary>
		public LocationMapDevicesList devicesGrid;
		/// <summary>
		/// Mirrors the last applied IsDisplayGrid value; it starts as false, so grid lines are
		/// hidden until a settings change arrives.
		/// </summary>
		private bool _displayGridLines;
		/// <summary>
		/// Last applied grid colour string; it is never left null after a settings change, because
		/// of the black fallback.
		/// </summary>
		private string _gridLineColor;
		private LocationMapViewModel locationMapViewModel;
		private BelmeLia.Silverlight.Controls.RootVisualOverlay _opacityOverLay;
		private BelmeLia.Silverlight.Controls.RootVisualOverlay _zoomOverlay;
		/// <summary>
		/// Delegate that closes the slider popups, assigned in the constructor and invoked at the
		/// start of most actions.
		/// </summary>
		public MenuLeftMouseClicked menuLeftMouseClicked;
		/// <summary>
		/// Zoom popup slider; it stays null until the popup is first shown, which is why the resize
		/// handler checks it.
		/// </summary>
		private VerticalSliderControl verticalSliderControl;
		/// <summary>
		/// Opacity popup slider, replaced each time the popup opens.
		/// </summary>
		private VerticalSliderControl opacityVerticalSlider;

		/// <summary>
		/// Pixel offsets from the right and bottom edges used to place the slider popups.
		/// </summary>
		double _boundLocX = 98;
		double _boundLocY = 68;
		/// <summary>
		/// Floor plan opacity on the 0 to 1 scale; it starts fully opaque and is multiplied by 100
		/// for the sliders.
		/// </summary>
		double _opacity = 1;

		/// <summary>
		/// Single grid settings instance shared by the grid window, the change handler and the
		/// GetGridSettingsViewModel property.
		/// </summary>
		GridSettingsViewModel gridSettingsViewModel = new GridSettingsViewModel();


        /// <summary>
        /// Set to a new window by each ShowStartupScreen call.
        /// </summary>
        public ChildWindow StartupWindow
        {
            get;
            private set;
        }

        public bool IsSuccess
        {
            get;
            private set;
        }

        private void NewProjectFileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItemNewFile();
        }

        private void NavigatorViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItemNavigator();
        }

        /// <summary>
        /// Same save prompt and open flow as the Open toolbar button.
        /// </summary>
        private void OpenProjectFileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            if (LocationMapControl.IsSaveRequired())
            {
                String message = AppResource.LocationMapViewFileSavePromptMessage;
                if (AppRepository.Instance.ProjectInfo.FileName != null)
                {
                    message = String.Format(message, AppRepository.Instance.ProjectInfo.FileName);
                }
                else
                {
                    message = String.Format(message, AppResource.CurrentProjectFileNameUntitled);
                }
                MessageBoxResult result = TORTARIX.Helpers.CommonHelper.ShowMessageBox(message, MessageBoxButton.YesNoCancel);

                switch (result)
                {
                    case MessageBoxResult.Yes:

                        bool saveReturn = LocationMapControl.SaveProject();
                        if (saveReturn == true)
                        {
                            LocationMapControl.OpenProject();
                        }
                        break;

                    case MessageBoxResult.No:
                        LocationMapControl.OpenProject();
                        break;

                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            else
            {
                LocationMapControl.OpenProject();
            }
        }

        /// <summary>
        /// Saves through the map control without prompting.
        /// </summary>
        private void SaveProjectFileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            LocationMapControl.SaveProject();
        }

        /// <summary>
        /// Always goes through save-as, even for a project that already has a file name.
        /// </summary>
        private void SaveProjectAsFileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            LocationMapControl.SaveNewProject();
        }

        /// <summary>
        /// Exits after the same Yes/No/Cancel prompt; with Yes, the window closes only if the save
        /// succeeds. Closing the window raises MainWindow_Closed, which also closes any open
        /// network report.
        /// </summary>
        private void ExitFileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();

            if (LocationMapControl.IsSaveRequired())
            {
                String message = AppResource.LocationMapViewFileSavePromptMessage;
                if (AppRepository.Instance.ProjectInfo.FileName != null)
                {
                    message = String.Format(message, AppRepository.Instance.ProjectInfo.FileName);
                }
                else
                {
                    message = String.Format(message, AppResource.CurrentProjectFileNameUntitled);
                }
                MessageBoxResult result = TORTARIX.Helpers.CommonHelper.ShowMessageBox(message, MessageBoxButton.YesNoCancel);
                     
                switch (result)
                {
                    case MessageBoxResult.Yes:

                        bool saveReturn=LocationMapControl.SaveProject();
                        if (saveReturn == true)
                        {
                            (Application.Current.MainWindow as MainWindow).Close();
                        }
                        break;

                    case MessageBoxResult.No:
                        (Application.Current.MainWindow as MainWindow).Close();
                        break;

                    case MessageBoxResult.Cancel:
                        break;

                    }
            }
            else
            {
                (Application.Current.MainWindow as MainWindow).Close();
            }
        }

        /// <summary>
        /// Unlike the toolbar button, this menu path clears FloorPlanImagePath when the floor plan
        /// does not use an image, before the view model is built from the model.
        /// </summary>
        private void EditMapMapMenuItem_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            if (!AppRepository.Instance.CurrentFloorPlanModel.UseFloorPlanImage)
            {
                AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImagePath = "";
            }

            FloorPlanViewModel floorPlanViewModel = new FloorPlanViewModel(AppRepository.Instance.CurrentFloorPlanModel);
            floorPlanViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(floorPlanViewModel_PropertyChanged);
            EditMapControl.SetDataContext(floorPlanViewModel);

            EditMapChildWindow.Focus();
            EditMapChildWindow.Show();
        }

        private void OpacityMapMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ShowOpacityWindow();
        }

        private void GridSettingsViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItemGrid();
        }

        private void DeviceListViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            if (LocationMapControl.DeviceListChildWindow.Visibility == Visibility.Visible)
            {
                LocationMapControl.DeviceListChildWindow.Close();
            }
            else
            {

                this.devicesGrid = new LocationMapDevicesList();
                SessionConfigModel.Instance.DisplayDeviceListWindow = true;
                LocationMapControl.DeviceListChildWindow.Show();
                LocationMapControl.DisplayDeviceListWindowSetting();
            }
        }

        private void DeviceTagViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItemDeviceTag();
        }

        private void LinkViewViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ToggleLinkView();
        }

        private void RFCoverageViewMenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Picks the zoom factor from the menu item that raised the event: 100 gives 1, 200 gives
        /// 2, 400 gives 4, and so on up to 1000 giving 10. Links are redrawn after each zoom, and a
        /// source that matches no item changes nothing.
        /// </summary>
        private void ZoomViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            if (e.Source == ZoomViewMenuItem100)
            {
                LocationMapControl.Zoom(1);
                LocationMapControl.RedrawLinks();
            }
            else if (e.Source == ZoomViewMenuItem200)
            {
                LocationMapControl.Zoom(2);
                LocationMapControl.RedrawLinks();
            }
            else if (e.Source == ZoomViewMenuItem400)
            {
                LocationMapControl.Zoom(4);
                LocationMapControl.RedrawLinks();
            }
            else if (e.Source == ZoomViewMenuItem600)
            {
                LocationMapControl.Zoom(6);
                LocationMapControl.RedrawLinks();
            }
            else if (e.Source == ZoomViewMenuItem800)
            {
                LocationMapControl.Zoom(8);
                LocationMapControl.RedrawLinks();
            }
            else if (e.Source == ZoomViewMenuItem1000)
            {
                LocationMapControl.Zoom(10);
                LocationMapControl.RedrawLinks();
            }
        }

        /// <summary>
        /// Second navigator menu handler that shares the same toggle.
        /// </summary>
        private void NavigatorViewMenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            MenuItemNavigator();
        }

        /// <summary>
        /// The Actions menu runs the missing-antenna check before the network report.
        /// </summary>
        private void NetworkReportActionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ShowNoAccessoriesView(ReportType.Network);
        }

        /// <summary>
        /// The Actions menu runs the missing-antenna check before the bill of materials.
        /// </summary>
        private void BOMReportActionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            ShowNoAccessoriesView(ReportType.BOM);
        }

        /// <summary>
        /// Puts new update content into the update window on every open. The key handler is removed
        /// and added again so that it stays attached only once.
        /// </summary>
        private void UpdateDatabaseMenuItem_Click(object sender, RoutedEventArgs e)
        {
            menuLeftMouseClicked();
            
            (Application.Current.MainWindow as MainWindow).UpdateBundleWindow.Content = new UpdateBundleWindow();
            (Application.Current.MainWindow as MainWindow).UpdateBundleWindow.Focus();
            (Application.Current.MainWindow as MainWindow).UpdateBundleWindow.KeyDown -= new KeyEventHandler(UpdateBundleWindow_KeyDown);
            (Application.Current.MainWindow as MainWindow).UpdateBundleWindow.KeyDown += new KeyEventHandler(UpdateBundleWindow_KeyDown);
            (Application.Current.MainWindow as MainWindow).UpdateBundleWindow.Show();
        }

        /// <summary>
        /// Escape closes the update window; other keys are ignored.
        /// </summary>
        void UpdateBundleWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Escape)
            {
                (Application.Current.MainWindow as MainWindow).UpdateBundleWindow.Close();
            }
        }
        
        public void TrialMethod()
        {
        }
    }
}
