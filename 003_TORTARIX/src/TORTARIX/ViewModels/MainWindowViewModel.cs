/*
 * Provides the single shared view model for the main window, created lazily under a lock. It owns
 * the location map view model and the language view model and supplies the exit and about
 * commands. Most of its work reaches the UI by casting Application.Current.MainWindow to
 * MainWindow and calling that window's controls and its LocationMapControl directly, so these
 * methods need that window to exist. Exit confirms quitting and, if the map reports unsaved work,
 * offers save, discard or cancel before closing. SetControls reapplies AppResource text to toolbar
 * tooltips, menu headers and device context menu items, and sets each toggle's label to match
 * whether its child window is visible.
 */
#region Namespaces
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TORTARIX.Command;
using TORTARIX.Helpers;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.Views;
using TORTARIX.Views.Common;
#endregion

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// The view model class of the main window
    /// </summary>
    public class MainWindowViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Constants

        /// <summary>
        /// These strings are passed to NotifyPropertyChanged and must equal the property names
        /// IsMenuEnable and IsOpacityMenuEnable, or bindings will not update.
        /// </summary>
        public const string IsMenuEnablePropName = "IsMenuEnable";
        public const string IsOpacityMenuEnablePropName = "IsOpacityMenuEnable";


        private const string MNU_FILE_MENU_ITEM = "mnuFileMenuItem";
        private const string MNU_FILE_NEW_PROJECT_MENU_ITEM = "mnuFileNewProjectMenuItem";
        private const string MNU_FILE_LOGOUT_MENU_ITEM = "mnuFileLogoutMenuItem";
        private const string MNU_FILE_OPEN_PROJECT_MENU_ITEM = "mnuFileOpenProjectMenuItem";
        private const string MNU_FILE_SAVE_PROJECT_MENU_ITEM = "mnuFileSaveProjectMenuItem";
        private const string MNU_FILE_SAVE_AS_PROJECT_MENU_ITEM = "mnuFileSaveAsProjectMenuItem";

        private const string MNU_MAP_MENU_ITEM = "mnuMapMenuItem";
        private const string MNU_EDIT_MAP_MENU_ITEM = "mnuEditMapMenuItem";
        private const string MNU_OPACITY_MAP_MENU_ITEM = "mnuOpacityMapMenuItem";

        private const string MNU_VIEW_MENU_ITEM = "mnuViewMenuItem";
        private const string MNU_VIEW_GRID_ON_MENU_ITEM = "mnuViewGridOnMenuItem";
        private const string MNU_VIEW_DEVICE_TAG_ON_MENU_ITEM = "mnuViewDeviceTagMenuItem";
        private const string MNU_VIEW_DEVICE_LIST_ON_MENU_ITEM = "mnuViewDeviceListOnMenuItem";
        private const string MNU_VIEW_RFCOVERAGE_ON_MENU_ITEM = "mnuViewRFCoverageOnMenuItem";
        private const string MNU_VIEW_LINK_VIEW_ON_MENU_ITEM = "mnuViewLinkViewOnMenuItem";
        private const string MNU_ZOOM_MENU_ITEM = "mnuZoomMenuItem";
        private const string MNU_VIEW_ZOOM_MENU_ITEM = "mnuViewZoomMenuItem";
        private const string MNU_VIEW_ZOOM100_MENU_ITEM = "mnuViewZoom100MenuItem";
        private const string MNU_VIEW_ZOOM200_MENU_ITEM = "mnuViewZoom200MenuItem";
        private const string MNU_VIEW_ZOOM400_MENU_ITEM = "mnuViewZoom400MenuItem";
        private const string MNU_VIEW_ZOOM600_MENU_ITEM = "mnuViewZoom600MenuItem";
        private const string MNU_VIEW_ZOOM800_MENU_ITEM = "mnuViewZoom800MenuItem";
        private const string MNU_VIEW_ZOOM1000_MENU_ITEM = "mnuViewZoom1000MenuItem";
        private const string MNU_VIEW_NAVIGATOR_MENU_ITEM = "mnuViewNavigatorMenuItem";


        private const string MNU_ACTION_MENU_ITEM = "mnuActionMenuItem";
        private const string MNU_ACTION_NETWORK_REPORT_MENU_ITEM = "mnuActionNetworkReportMenuItem";
        private const string MNU_ACTION_BOM_REPORT_MENU_ITEM = "mnuActionBOMReportMenuItem";

        private const string MNU_HELP_MENU_ITEM = "mnuHelpMenuItem";
        private const string MNU_HELP_ABOUT_MENU_ITEM = "mnuHelpAboutMenuItem";
        private const string MNU_HELP_HELP_MENU_ITEM = "mnuHelpHelpMenuItem";
        private const string MNU_HELP_LANGUAGE_MENU_ITEM = "mnuHelpLanguageMenuItem";
        private const string MNU_HELP_BUNDLE_MENU_ITEM = "mnuHelpUpdateBundleMenuItem";
        private const string MNU_HELP_LANGUAGE_ENGLISH_MENU_ITEM = "mnuHelpLanguageEnglishMenuItem";
        private const string MNU_HELP_LANGUAGE_GERMAN_MENU_ITEM = "mnuHelpLanguageGermanMenuItem";
        private const string MNU_HELP_LANGUAGE_FRENCH_MENU_ITEM = "mnuHelpLanguageFrenchMenuItem";
        private const string MNU_HELP_LANGUAGE_SPANISH_MENU_ITEM = "mnuHelpLanguageSpanishMenuItem";
        private const string MNU_HELP_LANGUAGE_PORTUGUESE_MENU_ITEM = "mnuHelpLanguagePortugueseMenuItem";
        private const string MNU_HELP_LANGUAGE_RUSSIAN_MENU_ITEM = "mnuHelpLanguageRussianMenuItem";
        private const string MNU_HELP_LANGUAGE_TURKEY_MENU_ITEM = "mnuHelpLanguageTurkeyMenuItem";
        private const string MNU_HELP_LANGUAGE_ITALIAN_MENU_ITEM = "mnuHelpLanguageItalianMenuItem";
        private const string MNU_HELP_LANGUAGE_CHINESE_MENU_ITEM = "mnuHelpLanguageChineseMenuItem";

        #endregion
        #region Fields
        /// <summary>
        /// Created once in the private constructor and exposed read-only through the
        /// LocationMapViewModel property, so it lives as long as the singleton.
        /// </summary>
        private LocationMapViewModel _locationMapViewModel;
        private RelayCommand _exitCommand;
        private RelayCommand _aboutUsCommand;
        /// <summary>
        /// Backing fields for the two menu flags; both start disabled.
        /// </summary>
        private bool _isMenuEnable = false;
        private bool _isOpacityMenuEnable = false;
        #endregion
        #region Properties
        /// <summary>
        /// Marked volatile so that a thread seeing a non-null _instance also sees a fully
        /// constructed object in the double-checked lock below.
        /// </summary>
        private static volatile MainWindowViewModel _instance;
        /// <summary>
        /// Lock object used only while creating the singleton.
        /// </summary>
        private static object _syncRoot = new Object();
        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain this view model.
        /// </summary>
        private MainWindowViewModel()
        {
            // Reads AppRepository.Instance on first access, so the repository must be ready before
            // Instance is first used.
            _locationMapViewModel = new LocationMapViewModel(AppRepository.Instance.CurrentLocationMapModel);
            LanguageView = new LanguageViewModel();
            // Hooks the language view model's callback so that a language switch raises a change
            // for LanguageView.
            LanguageView.languageChanged = new LanguageViewModel.LanguageChanged(LanguageChanged);
        }
        /// <summary>
        /// Singleton object creation for MainWindowViewModel
        /// </summary>
        public static MainWindowViewModel Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops a thread that waited on the lock from building a second
                // instance.
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new MainWindowViewModel();
                    }
                }
                return _instance;
            }
        }

        public void LanguageChanged()
        {
            // Raising a change for LanguageView makes bindings re-read it after the language
            // switch.
            NotifyPropertyChanged("LanguageView");
        }

        void _locationMapViewModel_OnAppyDeviceTagSettings(object sender)
        {
        }



        /// <summary>
        /// Property to get the location map view model.
        /// </summary>
        public LocationMapViewModel LocationMapViewModel
        {
            get { return _locationMapViewModel; }
        }

        /// <summary>
        /// Assigned only in the constructor, since the setter is private.
        /// </summary>
        public LanguageViewModel LanguageView { get; private set; }

        public bool IsMenuEnable
        {
            get
            {
                return this._isMenuEnable;
            }
            set
            {
                // There is no equality check, so every assignment raises notifications. It also
                // raises one for IsOpacityMenuEnable, so anything bound to the opacity flag
                // re-reads it too.
                this._isMenuEnable = value;
                this.NotifyPropertyChanged(IsMenuEnablePropName);
                this.NotifyPropertyChanged(IsOpacityMenuEnablePropName);
            }
        }

        public bool IsOpacityMenuEnable
        {
            get
            {
                return this._isOpacityMenuEnable;
            }
            set
            {
                // Raises only its own notification, unlike IsMenuEnable, which also refreshes this
                // one.
                this._isOpacityMenuEnable = value;
                this.NotifyPropertyChanged(IsOpacityMenuEnablePropName);
            }
        }
        /// <summary>
        /// The command to exit the application.
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                if (this._exitCommand == null)
                    this._exitCommand = new RelayCommand(param => this.Exit(), param => true);
                return this._exitCommand;
            }
        }



        /// <summary>
        /// The command to go to aboutus
        /// </summary>
        public ICommand AboutUsCommand
        {
            get
            {
                // The command is created lazily the same way and can always execute.
                if (this._aboutUsCommand == null)
                    this._aboutUsCommand = new RelayCommand(param => this.AboutUs(), param => true);
                return this._aboutUsCommand;
            }
        }


        #region IDataErrorInfo Members

        string IDataErrorInfo.Error
        {
            // Returning null here and from the indexer reports no validation errors to the binding
            // for any column.
            get { return null; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get { return null; }
        }

        #endregion


        /// <summary>
        /// Calls menuLeftMouseClicked on the main window before any dialog is shown.
        /// </summary>
        private void Exit()
        {
            (Application.Current.MainWindow as MainWindow).menuLeftMouseClicked();
            MessageBoxResult result;
            // The save prompt is formatted with the project's file name, or with the untitled
            // caption when FileName is null. It is built before the first dialog, although only
            // the unsaved-changes branch shows it.
            string messageToShow = AppResource.LocationMapViewFileSavePromptMessage;
            if (AppRepository.Instance.ProjectInfo.FileName != null)
            {
                messageToShow = string.Format(messageToShow, AppRepository.Instance.ProjectInfo.FileName);
            }
            else
            {
                messageToShow = string.Format(messageToShow, AppResource.CurrentProjectFileNameUntitled);
            }

            // The first dialog asks only whether to quit; choosing No returns with nothing closed.
            result = CommonHelper.ShowMessageBox("Are you sure you want to quit the application?", MessageBoxButton.YesNo);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    {
                        // The save prompt appears only when the map reports unsaved work;
                        // otherwise the window closes at once.
                        if ((Application.Current.MainWindow as MainWindow).LocationMapControl.IsSaveRequired())
                        {
                            result = CommonHelper.ShowMessageBox(messageToShow, MessageBoxButton.YesNoCancel);
                            switch (result)
                            {
                                // Cancel aborts the exit and keeps the window open.
                                case MessageBoxResult.Cancel:
                                    return;
                                case MessageBoxResult.Yes:
                                    {
                                        // The result of SaveProject(null) decides whether to
                                        // close: the window closes only on a true result, so a
                                        // false result keeps the application open.
                                        bool isSaved = (Application.Current.MainWindow as MainWindow).LocationMapControl.SaveProject(null);
                                        if (isSaved)
                                        {
                                            (Application.Current.MainWindow as MainWindow).Close();
                                        }
                                        return;
                                    }

                                // No closes the window without saving.
                                case MessageBoxResult.No:
                                    (Application.Current.MainWindow as MainWindow).Close();
                                    return;


                            }
                        }
                        else
                        {
                            (Application.Current.MainWindow as MainWindow).Close();
                        }
                        // After closing, or after finding nothing to save, break leaves the switch
                        // and the method ends.
                        break;
                    }
                case MessageBoxResult.No:
                    return;
            }
        }

        private void AboutUs()
        {
            // A new AboutUs view is created on each call and set as the content of the main
            // window's AboutUsWindow before that window is focused and shown.
            AboutUs aboutUs = new AboutUs();
            (Application.Current.MainWindow as MainWindow).AboutUsWindow.Content = aboutUs;
            (Application.Current.MainWindow as MainWindow).AboutUsWindow.Focus();
            (Application.Current.MainWindow as MainWindow).AboutUsWindow.Show();
        }
        #endregion

        /// <summary>
        /// Reapplies resource strings to the main window's controls so they show the current
        /// AppResource values. Each child-window toggle gets its Off text when that window is
        /// visible; otherwise LocationMapControl's matching Hide…Setting method is called instead.
        /// </summary>
        public void SetControls()
        {
            (Application.Current.MainWindow as MainWindow).menuLeftMouseClicked();
            // The fixed tooltips for the file, report, edit, opacity, zoom and BOM toolbar buttons
            // are simply reassigned.
            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).NewFileToolbarButton, AppResource.LocationMapViewNewFileToolbarButtonToolTip);
            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).OpenFileToolbarButton, AppResource.LocationMapViewOpenFileToolbarButtonToolTip);
            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).SaveFileToolbarButton, AppResource.LocationMapViewSaveFileToolbarButtonToolTip);
            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).SaveFileAsToolbarButton, AppResource.LocationMapViewSaveFileAsToolbarButtonToolTip);
            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).NetworkReportToolbarButton, AppResource.LocationMapViewNetworkReportToolbarButtonToolTip);

            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).EditMapToolbarButton, AppResource.LocationMapViewEditMapToolbarButtonToolTip);
            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).OpacityToolbarButton, AppResource.LocationMapViewOpacityToolbarButtonToolTip);

            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).ZoomToolbarButton, AppResource.LocationMapViewZoomToolbarButtonToolTip);

            ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).BOMReportToolbarButton, AppResource.LocationMapViewBOMReportToolbarButtonToolTip);

            // The navigator setting follows PreviewWindow's current visibility: the display
            // setting is applied when it is Visible, otherwise the hide setting.
            if ((Application.Current.MainWindow as MainWindow).LocationMapControl.PreviewWindow.Visibility == System.Windows.Visibility.Visible)
                (Application.Current.MainWindow as MainWindow).LocationMapControl.DisplayNavigatorWindowSetting();
            else
                (Application.Current.MainWindow as MainWindow).LocationMapControl.HideNavigatorWindowSetting();

            if ((Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceListChildWindow.IsVisible == true)
            {
                ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).DeviceTagToolbarButton, AppResource.LocationMapViewDeviceTagToolbarButtonHideSettingToolTip);
                MenuItem deviceListMenu = (Application.Current.MainWindow as MainWindow).DeviceListViewMenuItem;
                deviceListMenu.Header = AppResource.FileMenuItemViewDeviceListOff;
            }
            else
                (Application.Current.MainWindow as MainWindow).LocationMapControl.HideDeviceListWindowSetting();


            // When the tag window is open, its toolbar tooltip and menu header switch to the hide
            // and Off text.
            if ((Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceTagChildWindow.IsVisible == true)
            {
                ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).DeviceTagToolbarButton, AppResource.LocationMapViewDeviceTagToolbarButtonHideSettingToolTip);
                MenuItem deviceTagMenu = (Application.Current.MainWindow as MainWindow).DeviceTagViewMenuItem;
                deviceTagMenu.Header = AppResource.FileMenuItemViewDeviceTagOff;
            }
            else
                (Application.Current.MainWindow as MainWindow).LocationMapControl.HideDeviceTagWindowSetting();


            // The grid settings window follows the same pattern: hide and Off text while it is
            // open, otherwise the control's hide setting.
            if ((Application.Current.MainWindow as MainWindow).LocationMapControl.GridSettingsChildWindow.IsVisible == true)
            {
                ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).GridToolbarButton, AppResource.LocationMapViewGridToolbarButtonHideGridSettingsToolTip);
                MenuItem gridMenu = (Application.Current.MainWindow as MainWindow).GridSettingsViewMenuItem;
                gridMenu.Header = AppResource.FileMenuItemViewGridOff;
            }
            else
                (Application.Current.MainWindow as MainWindow).LocationMapControl.HideGridWindowSetting();

            // Link view has no child window, so both states are set here from the control's
            // _isLinkViewOn flag: the On text when it is off and the Off text when it is on.
            if ((Application.Current.MainWindow as MainWindow).LocationMapControl._isLinkViewOn == true)
            {
                ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).LinkViewToolbarButton, AppResource.LocationMapViewLinkViewOffToolbarButtonToolTip);
                MenuItem linkViewMenu = (Application.Current.MainWindow as MainWindow).LinkViewViewMenuItem;
                linkViewMenu.Header = AppResource.FileMenuItemViewLinkViewOff;
            }
            else
            {
                ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).LinkViewToolbarButton, AppResource.LocationMapViewLinkViewOnToolbarButtonToolTip);
                MenuItem linkViewMenu = (Application.Current.MainWindow as MainWindow).LinkViewViewMenuItem;
                linkViewMenu.Header = AppResource.FileMenuItemViewLinkViewOn;
            }

            
            

            // When the device list window is open, its toolbar tooltip and menu header get the
            // hide and Off text.
            if ((Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceListChildWindow.IsVisible == true)
            {
                ToolTipService.SetToolTip((Application.Current.MainWindow as MainWindow).DeviceListToolbarButton, AppResource.LocationMapViewDeviceListToolbarButtonHideDevicesListToolTip);
                MenuItem deviceListMenu = (Application.Current.MainWindow as MainWindow).DeviceListViewMenuItem;
                deviceListMenu.Header = AppResource.FileMenuItemViewDeviceListOff;
            }
            else
                (Application.Current.MainWindow as MainWindow).LocationMapControl.HideDeviceListWindowSetting();


            (Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceContextMenuRename.Header = AppResource.DeviceContextMenuRename;
            (Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceContextMenuRemoveFromMap.Header = AppResource.DeviceContextMenuRemoveFromMap;
            (Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceContextMenuChangePosition.Header = AppResource.DeviceContextMenuChangePosition;
            (Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceContextMenuChangeNetworkId.Header = AppResource.DeviceContextMenuChangeNetworkIdText;
            (Application.Current.MainWindow as MainWindow).LocationMapControl.DeviceContextMenuProperties.Header = AppResource.DeviceContextMenuProperties;

            // A project that has a name but no path has not been saved to a file, so its title is
            // replaced by the untitled caption in the current language, both on screen and in
            // ProjectInfo.FileName.
            if (AppRepository.Instance.ProjectInfo.FileName != null && AppRepository.Instance.ProjectInfo.FilePath == null)
            {
                (Application.Current.MainWindow as MainWindow).LocationMapControl_EventFileNameTextChanged(AppResource.CurrentProjectFileNameUntitled);
                AppRepository.Instance.ProjectInfo.FileName = AppResource.CurrentProjectFileNameUntitled;
            }
        }


    }
}
