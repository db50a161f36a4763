/*
 * Draws a floor plan on a canvas, with rulers, grid lines, device images and link lines, and keeps
 * them in step with the shared repository of devices, radios, links and floor plan settings. The
 * constructor builds the rulers, the cursors and the handlers. The Loaded handler then subscribes
 * to repository change events, which add, recolour or move images and lines. Unloaded calls
 * Dispose to detach them again. Mouse handlers drive a small state machine held in OpMode (Arrow,
 * PanMode, MoveDevice, AddNewDevice), and each move or release handler branches on it. Zoom and
 * pan share _zoomFactor, _panX/_panY, _startPoint and two transform groups, and every ruler,
 * device and link position is derived from _unitPixelValue, the pixels per floor unit. The control
 * also opens and saves project files and writes a CSV bill of materials.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using BelmeLia.Wpf.Controls;
using TORTARIX.Command;
using TORTARIX.Core.LogManagement;
using TORTARIX.Core.ResourceManagement;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.ViewModels;
using TORTARIX.Views.Device;
using Xceed.Wpf.Toolkit;
using Microsoft.Win32;

namespace TORTARIX.Views.Map
{
    /// <summary>
    /// Interaction logic for LocationMap.xaml
    /// </summary>
    public partial class LocationMap : UserControl
    {
        /// <summary>
        /// Passed as the namespace and class labels in every Logger.AddLog call made by this
        /// control.
        /// </summary>
        private const string NameSpace = "TORTARIX.Views.Map";
        private const string ClassName = "LocationMap";
        /// <summary>
        /// Z-order layers on locationMap: links sit at 0, placed devices at 10, the navigator at
        /// 1000, and an image being dragged at 10000 so it stays above everything while it follows
        /// the pointer.
        /// </summary>
        private const int DEVICE_ZINDEX = 10;
        private const int DRAGGED_DEVICE_ZINDEX = 10000;

        #region menu item names
        private const string MNU_FILE_MENU_ITEM = "mnuFileMenuItem"; //Menu Item
        private const string MNU_FILE_NEW_PROJECT_MENU_ITEM = "mnuFileNewProjectMenuItem"; //MenuItem
        private const string MNU_FILE_LOGOUT_MENU_ITEM = "mnuFileLogoutMenuItem"; //MenuItem
        private const string MNU_FILE_OPEN_PROJECT_MENU_ITEM = "mnuFileOpenProjectMenuItem"; //MenuItem
        private const string MNU_FILE_SAVE_PROJECT_MENU_ITEM = "mnuFileSaveProjectMenuItem"; //MenuItem
        private const string MNU_FILE_SAVE_AS_PROJECT_MENU_ITEM = "mnuFileSaveAsProjectMenuItem"; //MenuItem

        private const string MNU_MAP_MENU_ITEM = "mnuMapMenuItem"; //Menu Item
        private const string MNU_EDIT_MAP_MENU_ITEM = "mnuEditMapMenuItem"; //MenuItem
        private const string MNU_OPACITY_MAP_MENU_ITEM = "mnuOpacityMapMenuItem"; //MenuItem
        

        private const string MNU_VIEW_MENU_ITEM = "mnuViewMenuItem"; //Menu Item
        private const string MNU_VIEW_GRID_ON_MENU_ITEM = "mnuViewGridOnMenuItem"; //MenuItem
        private const string MNU_VIEW_DEVICE_TAG_ON_MENU_ITEM = "mnuViewDeviceTagMenuItem"; //MenuItem
        private const string MNU_VIEW_DEVICE_LIST_ON_MENU_ITEM = "mnuViewDeviceListOnMenuItem"; //MenuItem
        private const string MNU_VIEW_RFCOVERAGE_ON_MENU_ITEM = "mnuViewRFCoverageOnMenuItem"; //MenuItem
        private const string MNU_VIEW_LINK_VIEW_ON_MENU_ITEM = "mnuViewLinkViewOnMenuItem"; //MenuItem
        private const string MNU_ZOOM_MENU_ITEM = "mnuZoomMenuItem"; //Menu Item
        private const string MNU_VIEW_ZOOM_MENU_ITEM = "mnuViewZoomMenuItem"; //MenuItem
        private const string MNU_VIEW_ZOOM100_MENU_ITEM = "mnuViewZoom100MenuItem"; //MenuItem
        private const string MNU_VIEW_ZOOM200_MENU_ITEM = "mnuViewZoom200MenuItem"; //MenuItem
        private const string MNU_VIEW_ZOOM400_MENU_ITEM = "mnuViewZoom400MenuItem"; //MenuItem
        private const string MNU_VIEW_ZOOM600_MENU_ITEM = "mnuViewZoom600MenuItem"; //MenuItem
        private const string MNU_VIEW_ZOOM800_MENU_ITEM = "mnuViewZoom800MenuItem"; //MenuItem
        private const string MNU_VIEW_ZOOM1000_MENU_ITEM = "mnuViewZoom1000MenuItem"; //MenuItem
        private const string MNU_VIEW_NAVIGATOR_MENU_ITEM = "mnuViewNavigatorMenuItem"; //MenuItem

        private const string MNU_ACTION_MENU_ITEM = "mnuActionMenuItem"; //Menu Item
        private const string MNU_ACTION_NETWORK_REPORT_MENU_ITEM = "mnuActionNetworkReportMenuItem"; //MenuItem
        private const string MNU_ACTION_BOM_REPORT_MENU_ITEM = "mnuActionBOMReportMenuItem"; //MenuItem

        private const string MNU_HELP_MENU_ITEM = "mnuHelpMenuItem"; //Menu Item
        private const string MNU_HELP_ABOUT_MENU_ITEM = "mnuHelpAboutMenuItem"; //MenuItem
        private const string MNU_HELP_HELP_MENU_ITEM = "mnuHelpHelpMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_MENU_ITEM = "mnuHelpLanguageMenuItem"; //Menu Item
        private const string MNU_HELP_BUNDLE_MENU_ITEM = "mnuHelpUpdateBundleMenuItem"; //Menu Item

        private const string MNU_HELP_LANGUAGE_ENGLISH_MENU_ITEM = "mnuHelpLanguageEnglishMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_GERMAN_MENU_ITEM = "mnuHelpLanguageGermanMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_FRENCH_MENU_ITEM = "mnuHelpLanguageFrenchMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_SPANISH_MENU_ITEM = "mnuHelpLanguageSpanishMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_PORTUGUESE_MENU_ITEM = "mnuHelpLanguagePortugueseMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_RUSSIAN_MENU_ITEM = "mnuHelpLanguageRussianMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_TURKEY_MENU_ITEM = "mnuHelpLanguageTurkeyMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_ITALIAN_MENU_ITEM = "mnuHelpLanguageItalianMenuItem"; //MenuItem
        private const string MNU_HELP_LANGUAGE_CHINESE_MENU_ITEM = "mnuHelpLanguageChineseMenuItem"; //MenuItem

        #endregion menu item names

        #region events handler
        /// <summary>
        /// Raised with the project file name, or with the untitled resource text when the name is
        /// null, once on Loaded and again whenever ProjectInfo reports FileName; callers check for
        /// null first so having no subscriber is allowed.
        /// </summary>
        public event FileNameTextChanged EventFileNameTextChanged;
        #endregion events handler

        #region attributes
        /// <summary>
        /// Floor-plan coordinate a device had when a move started; a move is rolled back to it when
        /// the pointer leaves the map or the drop falls outside the floor.
        /// </summary>
        private Point _prevPositionOfDevice = new Point(0d, 0d);

        private double _opacity = 1d;
        /// <summary>
        /// Becomes true the first time the device list window gets its default position; while
        /// still false, LoadLocationMap maximizes the main window.
        /// </summary>
        bool initialDeviceListPosition = false;
        /// <summary>
        /// Pointer state of the map: Arrow is idle, PanMode drags the zoomed view, MoveDevice drags
        /// an existing device image, AddNewDevice drags a new device from the device list.
        /// </summary>
        public enum LocationMapMode { ReadOnly = 0, Arrow = 1, AddNewDevice = 2, MoveDevice = 3, PanMode = 4 };
        /// <summary>
        /// Pointer state of the navigator: Arrow is idle, PanMode means a drag started on the
        /// navigator frame.
        /// </summary>
        public enum NavigatorMode { Arrow = 0, PanMode = 1 };
        /// <summary>
        /// Per model id, the highest numeric device id handed out; GetDeviceId increments it,
        /// loaded devices raise it, and a repository Reset clears it.
        /// </summary>
        private Dictionary<string, int> _deviceIdDictionary = new Dictionary<string, int>();
        /// <summary>
        /// Per model id, the last number used in generated names of the form ShortName-N; naming
        /// loops start one past this value and store the value they settle on.
        /// </summary>
        private Dictionary<string, int> _deviceNameSuffixDictionary = new Dictionary<string, int>();
        /// <summary>
        /// Device key to the ImageLabel drawn for it on locationMap; used to position, zoom, pan
        /// and remove images and to find link end points.
        /// </summary>
        private Dictionary<string, ImageLabel> _deviceImageDictionary = new Dictionary<string, ImageLabel>();
        /// <summary>
        /// Link lines keyed by the link's LinkKey1 when drawn; RedrawLinks and
        /// RemoveLinkFromFloorPlan look lines up by the repository's own key, so the two keys are
        /// expected to match.
        /// </summary>
        public Dictionary<string, Line> _linkLineDictionary = new Dictionary<string, Line>();

        /// <summary>
        /// Operating-mode metadata of the device being dragged in from the device list; set on
        /// DragStarted, read when the drag reaches the map and on the drop, cleared by
        /// ResetDraggingImage and DragStopped.
        /// </summary>
        OperatingModeMetadataModel _draggingOperatingMode;

        /// <summary>
        /// The image under the pointer during MoveDevice or AddNewDevice; null when no drag is
        /// running.
        /// </summary>
        ImageLabel _draggingImage = null;
        LocationMapMode _opMode;
        NavigatorMode _navigatorOpMode;
        /// <summary>
        /// Rulers whose DrawControl raises DrawMajorIntervalMarkingLineEvent per major mark; the
        /// handlers of that event create or reuse the grid lines.
        /// </summary>
        RulerControl rcVertical;
        RulerControl rcHorizontal;
        public Boolean IsDeviceWindowInDragMode = false;
        public Boolean IsPreviewWindowInDragMode = false;
        public Boolean IsGridSettingsWindowInDragMode = false;
        public Boolean IsDeviceTagWindowInDragMode = false;

        /// <summary>
        /// Device tag flags read by SetData: name and coordinates start on, type, mode and network
        /// id start off until ApplyDeviceTagTextSetting sets all five.
        /// </summary>
        private Boolean _showDeviceTagName = true;

        private Boolean _showDeviceTagCoordinates = true;

        /// <summary>
        /// Set by RefreshDeviceContextMenu when a right-click hits a known device image;
        /// Canvas_MouseRightButtonDown swallows the click unless it is set and then clears it, so
        /// the permission lasts for one click.
        /// </summary>
        protected bool _displayContextMenu = false;

        private Point _currentDragWindowMouseLocation = new Point();

        /// <summary>
        /// When false, grid lines are created collapsed by AddNewGridLine.
        /// </summary>
        private bool _displayGridLines = true;
        /// <summary>
        /// Hex colour text turned into a brush by ShowGridLines.
        /// </summary>
        private string _gridLineColor;
        /// <summary>
        /// Device key taken from the Tag of the last right-clicked image; every device context menu
        /// handler looks its device up by this key.
        /// </summary>
        private string _rightClickDeviceId;
        /// <summary>
        /// When false, SetLinkColor collapses every link line whatever its quality.
        /// </summary>
        public bool _isLinkViewOn = true;
        /// <summary>
        /// Throttle for position updates while dragging: only one DevicePositionChanged command
        /// runs at a time; a move that arrives meanwhile sets the pending flag and the completion
        /// handler then sends one more.
        /// </summary>
        private bool _hasDeviceChangePendingRequest;
        private bool _deviceChangeCommandInProgress;
        public string _bomFormat = "CSV Files (*.csv)";
        /// <summary>
        /// _totalCommands counts pointer moves during a drag and _commandSentCounter counts
        /// commands started; the drop resets both to zero.
        /// </summary>
        private int _commandSentCounter = 0;
        private int _totalCommands = 0;
        /// <summary>
        /// Attached to every device image's left button down; its DoubleClick opens the device
        /// properties window.
        /// </summary>
        private MouseClickManager _deviceClickManager;
        private ChildWindow _designNewWindow;
        private bool _isProjectPreviousStateSucceed;

        /// <summary>
        /// Margin kept between a floating window and the right and bottom edges of MainRoot when a
        /// saved position is clamped; with MainRoot 1200 wide and a window 200 wide, Left is capped
        /// at 980.
        /// </summary>
        private double _boundLocX = 20;
        private double _boundLocY = 20;
        /// <summary>
        /// While true, FloorPlanStatus changes are ignored by Instance_PropertyChanged.
        /// </summary>
        private bool isAppClosed=false;
        private bool hasCloseConfirmation = false;

        #region device tag attributes
        private Dictionary<string, DeviceTagModel> _deviceTagList;
        private Boolean _showDeviceTagType;
        private Boolean _showDeviceTagOperationalMode;

        private Boolean _showDeviceTagNetworkId;
        private CheckBox _deviceTagSelectAllCheckBox;
        #endregion device tag attributes

        /// <summary>
        /// True after a project is opened or saved, false after a new project is started.
        /// </summary>
        private bool _hasFileName = false;

        /// <summary>
        /// Cursor cache keyed "Pan" and "MouseMove", filled once by CreateCustomCursor and cleared
        /// in Dispose; the navigator handlers index it directly, so a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<string, Cursor> customCursor = new Dictionary<string, Cursor>();

        /// <summary>
        /// Floor-plan coordinate of a new-device drop, kept while the AddDevice dialog is open so
        /// its Closed handler can place the device there.
        /// </summary>
        private Point addDeviceCordinates;
        bool _isAddDeviceWindowClosedEventAttached = false;

        #region ruler, zoom and pan attributes
        /// <summary>
        /// Number of marking events seen in the current ruler pass; reset to 0 before DrawControl,
        /// raised by each event, and used to pick which stored line to reuse and where to cut off
        /// surplus lines.
        /// </summary>
        private int _verticalRulerGridLinesCntr;
        private int _horizontalRulerGridLinesCntr;
        /// <summary>
        /// Floor units between major ruler marks, aimed at MajorIntervalPixelValue pixels on
        /// screen.
        /// </summary>
        private float _majorInterval;
        /// <summary>
        /// Pixel offset of the visible origin, scaled by ZoomPoint on zoom and shifted by PanPoint
        /// on pan; GetRulerStartPoint turns it into the floor units shown at the start of each
        /// ruler.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Pixels per floor unit: the H value fits the width, the V value fits the height, and
        /// _unitPixelValue holds the smaller so the whole floor fits at zoom 1.
        /// </summary>
        private double _unitPixelValue;
        private double _unitHPixelValue;
        private double _unitVPixelValue;
        private bool _isViewOn;
        /// <summary>
        /// Receives left-button-up from every link line; its DoubleClick opens the link details
        /// window.
        /// </summary>
        private MouseClickManager _linkClickManager;
        private List<Line> verticalGridLines;
        private List<Line> horizontalGridLines;
        private Point _prevPosition;
        private Point _prevPositionNavigaor;
        /// <summary>
        /// Centre of locationMap in pixels; every zoom scales points about it.
        /// </summary>
        private int _zoomCenterX;
        private int _zoomCenterY;
        /// <summary>
        /// Scale then translate applied to locationMapImageCanvas; Pan moves the scale centre
        /// against the translation so later zooms pivot on the content now in view.
        /// </summary>
        private ScaleTransform _scaleTransform;
        private TranslateTransform _translateTransform;
        private TransformGroup _transformGroup;
        /// <summary>
        /// Navigator counterparts: the frame canvas gets the whole group, and the frame itself gets
        /// only the translation, which Pan moves at one fifth of the map's distance.
        /// </summary>
        private ScaleTransform _scaleTransformNavFrame;
        private TranslateTransform _translateTransformNavFrame;
        private TransformGroup _transformGroupNavFrame;
        /// <summary>
        /// Pan accumulated in unzoomed pixels; the on-screen offset is _panX times _zoomFactor.
        /// </summary>
        private double _panX;
        private double _panY;
        /// <summary>
        /// Screen-pixel delta last applied by Pan, possibly shortened to stop at the edge; PanPoint
        /// adds it to images and _startPoint.
        /// </summary>
        private double _previousDiffPanX;
        private double _previousDiffPanY;
        /// <summary>
        /// Tentative pan before clamping; SetDevicePosition also reads it as the pan to add when
        /// placing a device.
        /// </summary>
        private double _tempPanX;
        private double _tempPanY;
        /// <summary>
        /// Largest on-screen offset allowed at the current zoom: half the map size times zoom minus
        /// half the map size, so 400 px on an 800 px wide map at zoom 2 and 0 at zoom 1.
        /// </summary>
        private double _availablePanY;
        private double _availablePanX;
        /// <summary>
        /// The navigator draws the map at one fifth of its size, so sizes and pan distances are
        /// divided by this factor.
        /// </summary>
        private int _navigatorWindowSizeFactor = 5;
        /// <summary>
        /// Target spacing in pixels between major ruler marks.
        /// </summary>
        public int MajorIntervalPixelValue = 50;
        /// <summary>
        /// Floor size in floor units; replaced from the current floor plan model on init and
        /// reload.
        /// </summary>
        private float _dimX = 1000f;
        private float _dimY = 1000f;
        /// <summary>
        /// Current and previous zoom; ratios of the two drive ZoomPoint and ZoomCanvas, and 1 means
        /// no zoom.
        /// </summary>
        private double _zoomFactor = 1d;
        private double _preZoomFactor = 1d;
        private Point _origin = new Point(0d, 0d);
        #endregion ruler, zoom and pan attributes
        #endregion attributes

        #region properties
        public UIElement GetlocationMapParent
        {
            get {
                return locationMapParent;
            }
        }
        /// <summary>
        /// Pixel size of the border that LoadLocationMap sizes to the floor at zoom 1.
        /// </summary>
        public double LocationMapImageBackGroundBorderActualWidth
        {
            get
            {
                return locationMapImageBackGroundBorder.ActualWidth;
            }
        }

        public double LocationMapImageBackGroundBorderActualHeight
        {
            get
            {
                return locationMapImageBackGroundBorder.ActualHeight;
            }
        }

        public LocationMapMode OpMode
        {
            set { _opMode = value; }
            get { return _opMode; }
        }

        public NavigatorMode NavigatorOpMode
        {
            set { _navigatorOpMode = value; }
            get { return _navigatorOpMode; }
        }

        /// <summary>
        /// Stored on the main window rather than in this control.
        /// </summary>
        public double FloorPlanOpacity
        {
            get
            {
                return (System.Windows.Application.Current.MainWindow as MainWindow).FloorPlanOpacity;
            }
            set
            {
                (System.Windows.Application.Current.MainWindow as MainWindow).FloorPlanOpacity = value;
            }
        }

        public bool DisplayGridLines
        {
            get
            {
                return _displayGridLines;
            }
            // Only the grid toolbar tooltip and menu header are updated here, and they follow the
            // visibility of the grid settings window, not the new flag; showing or hiding the
            // lines is left to ShowGridLines and HideGridLines.
            set
            {
                _displayGridLines = value;
                if (GridSettingsChildWindow.Visibility == Visibility.Visible)
                {
                    DisplayGridWindowSetting();
                }
                else
                {
                    HideGridWindowSetting();
                }
            }
        }

        public string GridLineColor
        {
            get
            {
                return _gridLineColor;
            }
            // The colour is only stored here; ShowGridLines applies it on its next call, and the
            // tooltip and menu text follow the grid settings window's visibility.
            set
            {
                _gridLineColor = value;

                if (GridSettingsChildWindow.Visibility == Visibility.Visible)
                {
                    DisplayGridWindowSetting();
                }
                else
                {
                    HideGridWindowSetting();
                }


            }
        }

        #endregion properties

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public LocationMap()
        {
            // InitializeComponent must run first because every handler below is attached to named
            // parts it creates.
            InitializeComponent();
            // Any left press on the map also closes the zoom and opacity slider windows.
            locationMap.MouseLeftButtonDown += new MouseButtonEventHandler(LocationMap_MouseLeftButtonDown);
            _linkClickManager = new MouseClickManager();
            _linkClickManager.DoubleClick += new MouseButtonEventHandler(_linkClickManager_DoubleClick);
            locationMap.SizeChanged += new SizeChangedEventHandler(locationMap_SizeChanged);
            ApplyFloorPlanBackgroundColor();
            previewFrameCanvas.Loaded += new RoutedEventHandler(previewFrameCanvas_Loaded);
            (System.Windows.Application.Current.MainWindow as MainWindow).AddDeviceChildWindow.Closed += new EventHandler(AddDeviceChildWindow_Closed);
            // Double clicks on device images are recognised by this manager and open the
            // properties window.
            _deviceClickManager = new MouseClickManager();
            _deviceClickManager.DoubleClick += new MouseButtonEventHandler(_deviceClickManager_DoubleClick);
            // Runs last because it reads floor dimensions and builds rulers on the canvases
            // created above.
            InitLocationMap();
        }
        #endregion constructor

        #region event handler
        /// <summary>
        /// Closes the zoom and opacity slider windows when they are open, so a click on the map
        /// dismisses them.
        /// </summary>
        void LocationMap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((System.Windows.Application.Current.MainWindow as MainWindow).ZoomSliderChildWindow.Visibility == Visibility.Visible)
            {
                (System.Windows.Application.Current.MainWindow as MainWindow).ZoomSliderChildWindow.Close();
            }
            if ((System.Windows.Application.Current.MainWindow as MainWindow).OpacitySliderChildWindow.Visibility == Visibility.Visible)
            {
                (System.Windows.Application.Current.MainWindow as MainWindow).OpacitySliderChildWindow.Close();
            }
        }

        /// <summary>
        /// Opens device properties on a double click; the image Tag holds the device key, and a key
        /// no longer in the repository ends here.
        /// </summary>
        private void _deviceClickManager_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            String id = Convert.ToString((sender as ImageLabel).Tag);
            DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(id);

            if (deviceModel == null)
            {
                return;
            }
            // Radios the primary radio can link with are passed to the properties view.
            List<RadioModel> radioModel = LinkHelper.GetAvailableRadios(deviceModel.PrimaryRadio);

            (System.Windows.Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Content = new DeviceProperties(deviceModel, radioModel);
            (System.Windows.Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Closed -= DevicePropertiesWindow_Closed;
            (System.Windows.Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Closed += DevicePropertiesWindow_Closed;
            (System.Windows.Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Focus();
            (System.Windows.Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Show();
        }

        /// <summary>
        /// The press that completes a double click also put the map into MoveDevice through
        /// newDevice_MouseLeftButtonDown, so closing the properties window clears the drag and
        /// returns to Arrow.
        /// </summary>
        private void DevicePropertiesWindow_Closed(object sender, EventArgs e)
        {
            ResetDraggingImage();
            this.OpMode = LocationMapMode.Arrow;
        }

        /// <summary>
        /// Shows the link details when a link is double clicked.
        /// </summary>
        /// <param name="sender">
        /// Contains the object.
        /// </param>
        /// <param name="e">
        /// Contains the MouseEventArgs.
        /// </param>
        private void _linkClickManager_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // DrawLinkOnFloorPlan stores the link model in the line's Tag; anything else gives
            // null and nothing opens.
            NetworkLinkModel link = (sender as Line).Tag as NetworkLinkModel;
            if (link == null)
            {
                return;
            }

            LinkDetails linkDetails = new LinkDetails(link);
            LinkDetailsChildWindow.Content = linkDetails;
            LinkDetailsChildWindow.Show();
        }

        /// <summary>
        /// Swallows a right press on the canvas unless a device image just allowed its context
        /// menu, then clears that permission so the next press is checked again.
        /// </summary>
        private void Canvas_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_displayContextMenu == false)
            {
                e.Handled = true;
            }
            _displayContextMenu = false;
        }


        /// <summary>
        /// Rebuilds rulers and grid at the new canvas size and then reloads the floor plan.
        /// </summary>
        private void locationMapImageCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The lists are emptied first, so with Count at 0 every marking event of the redraw
            // below appends a fresh line.
            RemoveVerticalRulerGridLines();
            RemoveHorizontalRulerGridLines();
            rcVertical.ScaleHeight = verticalScaleCanvas.ActualHeight;
            rcVertical.ScaleWidth = verticalScaleCanvas.ActualWidth;
            SetRulerProperties(rcVertical, RulerControl.OrientationType.Vertical);
            rcHorizontal.ScaleHeight = horizontalScaleCanvas.ActualHeight;
            rcHorizontal.ScaleWidth = horizontalScaleCanvas.ActualWidth;
            SetRulerProperties(rcHorizontal, RulerControl.OrientationType.Horizontal);
            (System.Windows.Application.Current.MainWindow as MainWindow).gridSettingsViewModel_OnGridSettingChange((System.Windows.Application.Current.MainWindow as MainWindow).GetGridSettingsViewModel);
            // Recomputes the pixel scale for the new size and resizes the image, border and
            // navigator.
            LoadLocationMap();
        }
        #endregion event handler

        #region initializer
        /// <summary>
        /// Initializes the location map.
        /// </summary>
        private void InitLocationMap()
        {
            // Takes the floor size from the current floor plan model before any ruler work, since
            // the rulers divide by it.
            _dimX = (AppRepository.Instance.CurrentFloorPlanModel.DimensionX);
            _dimY = (AppRepository.Instance.CurrentFloorPlanModel.DimensionY);
            InitRulers();
            RegisterEventHandlers();
            InitContextMenu();
            CreateCustomCursor();
        }

        private void CreateCustomCursor()
        {
                // Only loads once; Dictionary.Add would throw on the second "Pan" key if init ran
                // again.
                if (customCursor.Count == 0)
                {
                    // Cursor files are looked up beside the executing assembly; CodeBase is a URI,
                    // so the combined string is converted back to a local path through
                    // Uri.LocalPath before loading.
                    String currentAssemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
                    String uriPath = "";
                    String exeCurrentPath = "";

                    exeCurrentPath = System.IO.Path.Combine(currentAssemblyPath, "Resources\\Cursors\\icon_pan.cur");
                    uriPath = new Uri(exeCurrentPath).LocalPath;
                    customCursor.Add("Pan", new Cursor(uriPath));

                    exeCurrentPath = System.IO.Path.Combine(currentAssemblyPath, "Resources\\Cursors\\icon_mouse_move.cur");
                    uriPath = new Uri(exeCurrentPath).LocalPath;
                    customCursor.Add("MouseMove", new Cursor(uriPath));
                }
        }

        /// <summary>
        /// Loads the location map.
        /// </summary>
        private void LoadLocationMap()
        {
            // Puts the floor plan image in place, sizes map and navigator to the floor, and
            // refreshes rulers; any exception is logged and the method returns normally.
            String serviceName = "LoadLocationMap";
            try
            {

                // The image is shown only when the plan asks for it and image bytes exist;
                // otherwise both views are cleared and only the background colour shows.
                if (AppRepository.Instance.CurrentFloorPlanModel.UseFloorPlanImage && AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImageBytes != null)
                {
                    previewImage.Source = AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImage;
                    locationMapImage.Source = AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImage;
                    locationMapImage.Opacity = (System.Windows.Application.Current.MainWindow as MainWindow).GetOpacity;
                }
                else
                {
                    previewImage.Source = null;
                    locationMapImage.Source = null;
                }


                // The opacity menu is offered only while an image is displayed.
                MainWindowViewModel mainWindowViewModel = System.Windows.Application.Current.MainWindow.DataContext as MainWindowViewModel;

                if (locationMapImage.Source == null)
                {
                    mainWindowViewModel.IsOpacityMenuEnable = false;
                }
                else
                {
                    mainWindowViewModel.IsOpacityMenuEnable = true;
                }
                // The scale must be known before any size below, which are all unit pixels times
                // floor units.
                CalculatePerUnitPixelValue();

                // Example: parent 800x600 and floor 100x50 units give 8 px per unit, so the border
                // becomes 800 wide and 400 high.
                locationMapImageBackGroundBorder.Height = _unitPixelValue * _dimY;
                locationMapImageBackGroundBorder.Width = _unitPixelValue * _dimX;
                locationMapImage.Height = _unitPixelValue * _dimY;
                locationMapImage.Width = _unitPixelValue * _dimX;

                // The navigator and rulers read the scale just computed, so they follow it.
                SetPreviewWindowSize();
                SetRulerProperties(rcVertical, RulerControl.OrientationType.Vertical);
                SetRulerProperties(rcHorizontal, RulerControl.OrientationType.Horizontal);
                // The main window is maximized only until the device list has had its first
                // placement.
                if (!initialDeviceListPosition)
                {
                    (System.Windows.Application.Current.MainWindow as MainWindow).WindowState = System.Windows.WindowState.Maximized;
                }

            }
            catch (Exception ex)
            {
                Logger.Instance.AddLog(Severity.ERROR, LocationMap.NameSpace, LocationMap.ClassName, serviceName, "", ex);
            }
        }

        /// <summary>
        /// Initializes the rulers.
        /// </summary>
        private void InitRulers()
        {

            // Canvas sizes may still be zero here; the SizeChanged handlers set them again once
            // layout has run.
            rcVertical = new RulerControl(verticalScaleCanvas);
            rcVertical.ScaleHeight = verticalScaleCanvas.ActualHeight;
            rcVertical.ScaleWidth = verticalScaleCanvas.ActualWidth;
            rcVertical.DrawMajorIntervalMarkingLineEvent += new DrawMajorIntervalMarkingLineHandler(rcVertical_DrawMajorIntervalMarkingLineEvent);

            rcHorizontal = new RulerControl(horizontalScaleCanvas);
            rcHorizontal.ScaleHeight = horizontalScaleCanvas.ActualHeight;
            rcHorizontal.ScaleWidth = horizontalScaleCanvas.ActualWidth;
            rcHorizontal.DrawMajorIntervalMarkingLineEvent += new DrawMajorIntervalMarkingLineHandler(rcHorizontal_DrawMajorIntervalMarkingLineEvent);
        }

        /// <summary>
        /// Set ruler Unit value.
        /// </summary>
        private void SetRulerUnitValue()
        {
            // Ruler corner shows the short unit name, with the full name in the tooltip.
            unitValueText.Text = AppRepository.Instance.CurrentFloorPlanModel.UnitShortName;
            ToolTipService.SetToolTip(unitValueText, "Units: " + AppRepository.Instance.CurrentFloorPlanModel.UnitName);
        }

        /// <summary>
        /// Set preview window size.
        /// </summary>
        private void SetPreviewWindowSize()
        {
            // The navigator shows the map and the visible part at one fifth size; example: an
            // 800x400 floor gives a 160x80 image.
            previewImageBackGroundBorder.Height = (_unitPixelValue * _dimY) / _navigatorWindowSizeFactor;
            previewImageBackGroundBorder.Width = (_unitPixelValue * _dimX) / _navigatorWindowSizeFactor;
            // The grid and frame canvas follow the viewport, not the floor, so the frame outlines
            // what the map area can show.
            previewImageGrid.Width = locationMapImageCanvas.ActualWidth / _navigatorWindowSizeFactor;
            previewImageGrid.Height = locationMapImageCanvas.ActualHeight / _navigatorWindowSizeFactor;
            previewFrameCanvas.Width = locationMapImageCanvas.ActualWidth / _navigatorWindowSizeFactor;
            previewFrameCanvas.Height = locationMapImageCanvas.ActualHeight / _navigatorWindowSizeFactor;
            // Window size adds padding and borders on both sides, plus 22 px for the title bar in
            // height.
            PreviewWindow.Width = previewImageGrid.Width + PreviewWindow.Padding.Left +
                                                PreviewWindow.Padding.Right +
                                                PreviewWindow.BorderThickness.Left +
                                                PreviewWindow.BorderThickness.Right;
            PreviewWindow.Height = previewImageGrid.Height + PreviewWindow.Padding.Top +
                                                PreviewWindow.Padding.Bottom +
                                                PreviewWindow.BorderThickness.Top +
                                                PreviewWindow.BorderThickness.Bottom + 22; //title bar height;
            // A saved position is kept unless it would push the window past the right or bottom
            // edge minus the margin; only the high side is clamped.
            if (SessionConfigModel.Instance.NavigatorWindowLocation != null)
            {
                if (SessionConfigModel.Instance.NavigatorWindowLocation.Value.X > MainRoot.ActualWidth - PreviewWindow.Width - _boundLocX)
                {
                    PreviewWindow.Left = MainRoot.ActualWidth - PreviewWindow.Width - _boundLocX;
                }
                else
                {
                    PreviewWindow.Left = SessionConfigModel.Instance.NavigatorWindowLocation.Value.X;
                }

                if (SessionConfigModel.Instance.NavigatorWindowLocation.Value.Y > MainRoot.ActualHeight - PreviewWindow.Height - _boundLocY)
                {
                    PreviewWindow.Top = MainRoot.ActualHeight - PreviewWindow.Height - _boundLocY;
                }
                else
                {
                    PreviewWindow.Top = SessionConfigModel.Instance.NavigatorWindowLocation.Value.Y;
                }
            }
            else
            {
                // With no saved position the navigator sits in the bottom-right corner, 20 px in
                // from each edge.
                PreviewWindow.Left = MainRoot.ActualWidth - PreviewWindow.Width - _boundLocX;
                PreviewWindow.Top = MainRoot.ActualHeight - PreviewWindow.Height - _boundLocY;
            }
            // Keeps the navigator above the device and link layers.
            Panel.SetZIndex(PreviewWindow, 1000);
            // The frame transform exists only after InitPanAndZoom; then the frame is the canvas
            // size times the navigator scale, which ZoomCanvas keeps at 1/zoom, so at zoom 2 the
            // frame covers half of each side.
            if (_scaleTransformNavFrame != null)
            {
                _scaleTransformNavFrame.CenterX = previewImageGrid.Width / 2;
                _scaleTransformNavFrame.CenterY = previewImageGrid.Height / 2;
                previewFrame.Height = previewFrameCanvas.Height * _scaleTransformNavFrame.ScaleY;
                previewFrame.Width = previewFrameCanvas.Width * _scaleTransformNavFrame.ScaleX;
            }
        }

        /// <summary>
        /// Sets the ruler properties.
        /// </summary>
        /// <param name="ruler">Ruler control.</param>
        /// <param name="rulerOrientation">Ruler orientation.</param>
        private void SetRulerProperties(RulerControl ruler, RulerControl.OrientationType rulerOrientation)
        {
            // Sets the ruler's fixed settings and, once the scale is known, a rounded major
            // interval before drawing it.
            SetRulerUnitValue();
            ruler.StartValue = 0;
            ruler.Orientation = rulerOrientation;
            ruler.RulerAlignment = RulerControl.RulerAlignmentType.Right;
            ruler.ScaleMode = RulerControl.ScaleModeType.CmAnd10mmMajorIntervals;
            // Before layout the scale is 0 and the interval below would divide by it, so only the
            // fixed settings are applied.
            if (_unitPixelValue == 0)
            {
                return;
            }
            // Both branches reduce to MajorIntervalPixelValue over the scale; example: 8 px per
            // unit gives 50/8 = 6.25 units between marks.
            if (rulerOrientation == RulerControl.OrientationType.Horizontal)
            {
                _majorInterval = _dimX / ((float)(_unitPixelValue * _dimX) / MajorIntervalPixelValue);
                ruler.UnitPixelValue = (float)_unitPixelValue;
            }
            else if (rulerOrientation == RulerControl.OrientationType.Vertical)
            {
                _majorInterval = _dimY / ((float)(_unitPixelValue * _dimY) / MajorIntervalPixelValue);
                ruler.UnitPixelValue = (float)_unitPixelValue;
            }
            // Intervals under one unit keep their fraction; larger ones are truncated and, from 10
            // up, moved to a nearby multiple of 5, so 6.25 becomes 6 and 16.7 becomes 15.
            if ((int)_majorInterval < 1)
            {
                ruler.MajorInterval = _majorInterval;
            }
            else
            {
                ruler.MajorInterval = GetNumberNearerTo5Or0((int)_majorInterval);
            }
            ruler.DrawControl();
            ruler.Divisions = 10;
            ruler.DivisionMarkFactor = 5;
            ruler.MiddleMarkFactor = 3;
            ruler.ZoomFactor = 1;
        }

        /// <summary>
        /// Per unit pixel value.
        /// </summary>
        private void CalculatePerUnitPixelValue()
        {
            // Example: parent 800x600 and floor 100x50 give H = 8 and V = 12; the smaller, 8, is
            // used so the 100-unit width fits; on a tie the H value is used.
            _unitHPixelValue = locationMapParent.ActualWidth / (double)_dimX;
            _unitVPixelValue = locationMapParent.ActualHeight / (double)_dimY;

            if (_unitHPixelValue < _unitVPixelValue)
            {
                _unitPixelValue = _unitHPixelValue;
            }
            else if (_unitVPixelValue < _unitHPixelValue)
            {
                _unitPixelValue = _unitVPixelValue;
            }
            else
            {
                _unitPixelValue = _unitHPixelValue;
            }
        }

        /// <summary>
        /// Values under 10 are returned unchanged; larger ones are replaced by the nearest non-zero
        /// multiple of 5 by stepping outwards, checking the upper candidate before the lower one at
        /// each distance.
        /// </summary>
        private int GetNumberNearerTo5Or0(int number)
        {
            if (number < 10)
            {
                return number;
            }
            int upperNumber = number;
            int lowerNumber = number;
            // Trace for 12: 12 and 12 fail, 13 and 11 fail, 14 fails, 10 passes, so 10; for 13:
            // 13, 13, 14, 12 fail, then 15 passes. A multiple of 5 lies within 4 steps, so the
            // loop ends.
            while (true)
            {
                if (IsNumberNearerTo5(upperNumber))
                {
                    return upperNumber;
                }
                else
                {
                    upperNumber++;
                }
                if (IsNumberNearerTo5(lowerNumber))
                {
                    return lowerNumber;
                }
                else
                {
                    lowerNumber--;
                }
            }
        }

        /// <summary>
        /// True only for non-zero multiples of 5, so 0 is never chosen as an interval.
        /// </summary>
        private bool IsNumberNearerTo5(int number)
        {
            if (((number % 5) == 0) && (number != 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Registers the event handlers.
        /// </summary>
        private void RegisterEventHandlers()
        {
            // Attaches every handler the map needs; DeregisterEventHandlers removes the same set
            // when the control is disposed.
            this.Loaded += new RoutedEventHandler(LocationMapView_Loaded);
            this.Unloaded += new RoutedEventHandler(LocationMapView_Unloaded);
            locationMap.MouseLeftButtonDown += new MouseButtonEventHandler(locationMap_MouseLeftButtonDown);
            locationMap.MouseLeftButtonUp += new MouseButtonEventHandler(locationMap_MouseLeftButtonUp);
            locationMap.MouseMove += new MouseEventHandler(locationMap_MouseMove);
            locationMap.SizeChanged += new SizeChangedEventHandler(locationMap_SizeChanged);
            locationMap.MouseLeave += new MouseEventHandler(locationMap_MouseLeave);
            locationMap.MouseEnter += new MouseEventHandler(locationMap_MouseEnter);
            locationMapImageCanvas.SizeChanged += new SizeChangedEventHandler(locationMapImageCanvas_SizeChanged);
            MainRoot.SizeChanged += new SizeChangedEventHandler(MainRoot_SizeChanged);
            horizontalScaleCanvas.SizeChanged += new SizeChangedEventHandler(horizontalScaleCanvas_SizeChanged);
            verticalScaleCanvas.SizeChanged += new SizeChangedEventHandler(verticalScaleCanvas_SizeChanged);
            PreviewWindow.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(PreviewWindow_Closing);
            previewFrameCanvas.MouseLeftButtonDown += new MouseButtonEventHandler(previewFrameCanvas_MouseLeftButtonDown);
            previewFrameCanvas.MouseLeftButtonUp += new MouseButtonEventHandler(previewFrameCanvas_MouseLeftButtonUp);
            previewFrameCanvas.MouseEnter += new MouseEventHandler(previewFrameCanvas_MouseEnter);
            previewFrameCanvas.MouseLeave += new MouseEventHandler(previewFrameCanvas_MouseLeave);
            previewFrameCanvas.MouseMove += new MouseEventHandler(previewFrameCanvas_MouseMove);
            previewImageGrid.MouseMove += new MouseEventHandler(previewImageGrid_MouseMove);
            previewImageGrid.MouseLeftButtonUp += new MouseButtonEventHandler(previewImageGrid_MouseLeftButtonUp);
            previewImageGrid.MouseLeave += new MouseEventHandler(previewImageGrid_MouseLeave);
            DeviceListChildWindow.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(DevicesWindow_Closing);
            DeviceListChildWindow.SizeChanged += DevicesWindow_SizeChanged;
            GridSettingsChildWindow.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(GridSettingsWindow_Closing);
            DeviceTagChildWindow.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(DeviceTagWindow_Closing);
        }

        void DeviceTagWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
                // Records the device tag window as hidden for the session and switches its toolbar
                // tooltip and menu text back to "show".
                SessionConfigModel.Instance.DisplayDeviceTagWindow = false;
                HideDeviceTagWindowSetting();
        }

        void GridSettingsWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
                // Records the grid settings window as hidden and switches its toolbar tooltip and
                // menu text back to "show".
                SessionConfigModel.Instance.DisplayGridSettingsWindow = false;
                HideGridWindowSetting();     
        }

        /// <summary>
        /// Re-clamps the device list window whenever its size changes.
        /// </summary>
        private void DevicesWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetDeviceListWindow();
        }

        private void DeviceTagDataGrid_applySettigs()
        {
        }

        /// <summary>
        /// Deregisters the event handlers.
        /// </summary>
        private void DeregisterEventHandlers()
        {
            // Removing with new delegate instances works because delegates compare equal when
            // target and method match.
            this.Loaded -= new RoutedEventHandler(LocationMapView_Loaded);
            locationMap.MouseLeftButtonDown -= new MouseButtonEventHandler(locationMap_MouseLeftButtonDown);
            locationMap.MouseLeftButtonUp -= new MouseButtonEventHandler(locationMap_MouseLeftButtonUp);
            locationMap.MouseMove -= new MouseEventHandler(locationMap_MouseMove);
            locationMap.SizeChanged -= new SizeChangedEventHandler(locationMap_SizeChanged);
            locationMap.MouseLeave -= new MouseEventHandler(locationMap_MouseLeave);
            locationMapImageCanvas.SizeChanged -= new SizeChangedEventHandler(locationMapImageCanvas_SizeChanged);
            MainRoot.SizeChanged -= new SizeChangedEventHandler(MainRoot_SizeChanged);
            verticalScaleCanvas.SizeChanged -= new SizeChangedEventHandler(verticalScaleCanvas_SizeChanged);
            horizontalScaleCanvas.SizeChanged -= new SizeChangedEventHandler(horizontalScaleCanvas_SizeChanged);
            PreviewWindow.Closing -= new EventHandler<System.ComponentModel.CancelEventArgs>(PreviewWindow_Closing);
            previewFrameCanvas.MouseLeftButtonDown -= new MouseButtonEventHandler(previewFrameCanvas_MouseLeftButtonDown);
            previewFrameCanvas.MouseLeftButtonUp -= new MouseButtonEventHandler(previewFrameCanvas_MouseLeftButtonUp);
            previewFrameCanvas.MouseEnter -= new MouseEventHandler(previewFrameCanvas_MouseEnter);
            previewFrameCanvas.MouseLeave -= new MouseEventHandler(previewFrameCanvas_MouseLeave);
            previewImageGrid.MouseMove -= new MouseEventHandler(previewImageGrid_MouseMove);
            previewImageGrid.MouseLeftButtonUp -= new MouseButtonEventHandler(previewImageGrid_MouseLeftButtonUp);
            previewImageGrid.MouseLeave -= new MouseEventHandler(previewImageGrid_MouseLeave);
            rcVertical.DrawMajorIntervalMarkingLineEvent -= new DrawMajorIntervalMarkingLineHandler(rcVertical_DrawMajorIntervalMarkingLineEvent);
            rcHorizontal.DrawMajorIntervalMarkingLineEvent -= new DrawMajorIntervalMarkingLineHandler(rcHorizontal_DrawMajorIntervalMarkingLineEvent);
        }

        private void LocationMapView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading disposes the control, which detaches repository events and empties the
            // layout.
            Dispose();
        }

        /// <summary>
        /// LocationMapView_Loaded event handler.
        /// </summary>
        /// <param name="sender">
        /// Contains the object.
        /// </param>
        /// <param name="e">
        /// Contains the RoutedEventArgs.
        /// </param>
        private void LocationMapView_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows the device list, hooks list drag events, restores floating windows and
            // subscribes to repository events; any exception is logged at INFO level.
            try
            {
                SessionConfigModel.Instance.DisplayDeviceListWindow = true;
                DeviceListChildWindow.Content = devicesGrid;
                DeviceListChildWindow.Show();

                // Drags from the device list drive AddNewDevice through these handlers.
                devicesGrid.DragStarted += new MouseEventHandler(devicesGrid_DragStarted);
                devicesGrid.DragStopped += new LocationMapDevicesList.DragStoppedHandler(devicesGrid_DragStopped);
                devicesGrid.OnAddDeviceByGPS += new AddDeviceByGPSHandler(devicesGrid_OnAddDeviceByGPS);
                // Window restoration runs before the repository subscriptions below.
                RestoreWindowLocations();
                // From here on, repository changes add, move, recolour and remove images and lines
                // on the map.
                AppRepository.Instance.DeviceDictionary.CollectionChanged += new NotifyCollectionChangedEventHandler(DeviceDictionary_CollectionChanged);

                AppRepository.Instance.DeviceDictionary.ItemPropertyChanged += new PropertyChangedEventHandler(DeviceDictionary_ItemPropertyChanged);

                AppRepository.Instance.CurrentFloorPlanModel.PropertyChanged += new PropertyChangedEventHandler(CurrentFloorPlanModel_PropertyChanged);

                AppRepository.Instance.LinkDictionary.CollectionChanged += new NotifyCollectionChangedEventHandler(LinkDictionary_CollectionChanged);

                AppRepository.Instance.LinkDictionary.ItemPropertyChanged += new PropertyChangedEventHandler(LinkDictionary_ItemPropertyChanged);

                AppRepository.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);

                AppRepository.Instance.RadioDictionary.ItemPropertyChanged += new PropertyChangedEventHandler(RadioDictionary_ItemPropertyChanged);

                AppRepository.Instance.ProjectInfo.PropertyChanged += new PropertyChangedEventHandler(ProjectInfo_PropertyChanged);
                // Sends the current name at once so the title does not wait for the next FileName
                // change.
                if (EventFileNameTextChanged != null)
                {
                    if (AppRepository.Instance.ProjectInfo.FileName != null)
                    {
                        EventFileNameTextChanged(AppRepository.Instance.ProjectInfo.FileName);
                    }
                    else
                    {
                        EventFileNameTextChanged(AppResource.CurrentProjectFileNameUntitled);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.AddLog(Severity.INFO, LocationMap.NameSpace, LocationMap.ClassName, "LocationMapView_Loaded", "" ,ex);
            }
        }

        private void RestoreWindowLocations()
        {
            // The grid window only gets its tooltip and menu text; the other windows are shown and
            // then placed.
            if (SessionConfigModel.Instance.DisplayGridSettingsWindow)
            {
                DisplayGridWindowSetting();
            }
            else
            {
                HideGridWindowSetting();
            }


            if (SessionConfigModel.Instance.DisplayDeviceListWindow)
            {
                DeviceListChildWindow.Show();
                DisplayDeviceListWindowSetting();
            }
            else
            {
                HideDeviceListWindowSetting();
            }

            if (SessionConfigModel.Instance.DisplayNavigatorWindow)
            {
                PreviewWindow.Show();
                DisplayNavigatorWindowSetting();
            }
            else
            {
                HideNavigatorWindowSetting();
            }

            if (SessionConfigModel.Instance.DisplayDeviceTagWindow)
            {
                DeviceTagChildWindow.Show();
                DisplayDeviceTagWindowSetting();
            }
            else
            {
                HideDeviceTagWindowSetting();
            }
        }

        /// <summary>
        /// Fills the grid settings combo box.
        /// </summary>
        private void FillGridSettingsComboBox()
        {
        }

        #endregion initializer

        #region events
        /// <summary>
        /// Adds a device placed from the device list by its GPS coordinates.
        /// </summary>
        /// <param name="selectedOperationalMode">Selected operating mode of the device.</param>
        /// <param name="xyCoordinate">Floor plan coordinate.</param>
        /// <param name="gpsCoordinate">GPS coordinate.</param>
        /// <param name="networkIds">Assigned network ids per radio.</param>
        void devicesGrid_OnAddDeviceByGPS(OperatingModeMetadataModel selectedOperationalMode, Point xyCoordinate, Tuple<double, double> gpsCoordinate, Dictionary<RadioMetadataModel, string> networkIds)
        {
            // Creates a device from a GPS placement: the device gets the model's next id, given
            // network ids go to its radios, unassigned radios join matching networks, a unique
            // name is generated and the model is added to the repository.
            ModelMetadataModel modelMetadaDataModel = selectedOperationalMode.Radio.DeviceModel;

            // GetDeviceId increments the per-model counter, so the first device of a model gets 1.
            DeviceModel deviceModel = new DeviceModel(selectedOperationalMode, GetDeviceId(modelMetadaDataModel.ModelId));
            CommonHelper.SetIncludedAntenna(deviceModel);
            // With explicit network ids, the new device's radios are found in the shared radio
            // dictionary by key and get the chosen ids.
            if (networkIds != null)
            {
                string radioKey;
                RadioModel radio;
                foreach (KeyValuePair<RadioMetadataModel, string> kvp in networkIds)
                {
                    radioKey = CommonHelper.GetRadioKey(deviceModel, kvp.Key.RadioId);
                    radio = AppRepository.Instance.RadioDictionary[radioKey];
                    radio.NetworkId = kvp.Value;
                }

                RadioModel accessPointRadio;
                // Existing radios with no network then join an access point radio whose network id
                // is one of those just assigned, when CommonHelper reports that a connection is
                // possible.
                foreach (RadioModel existingRadio in AppRepository.Instance.RadioDictionary.Values)
                {
                    if (String.IsNullOrEmpty(existingRadio.NetworkId))
                    {
                        accessPointRadio = CommonHelper.GetRadioToJoin(existingRadio);
                        if (accessPointRadio != null)
                        {
                            if (networkIds.ContainsValue(accessPointRadio.NetworkId))
                            {
                                if (CommonHelper.IsConnectionPossible(accessPointRadio))
                                {
                                    existingRadio.NetworkId = accessPointRadio.NetworkId;
                                }
                            }
                        }
                    }
                }
            }

            //Assigning network ID and checking the max network size count
            string radioKeyName;
            RadioModel radioModel;
            RadioModel singleRadio;
            // Each non-access-point radio of the new device that still has no network joins the
            // radio CommonHelper picks for it; when a connection is not possible, the user is
            // shown the network id and its size limit instead.
            foreach (KeyValuePair<int, RadioMetadataModel> kvp in deviceModel.DeviceMetadata.Radios)
            {
                radioKeyName = CommonHelper.GetRadioKey(deviceModel, kvp.Value.RadioId);
                radioModel = AppRepository.Instance.RadioDictionary[radioKeyName];
                if (!CommonHelper.IsAccessPoint(radioModel.CurrentOperatingMode))
                {
                    if (String.IsNullOrEmpty(radioModel.NetworkId))
                    {
                        singleRadio = CommonHelper.GetRadioToJoin(radioModel);
                        if (singleRadio != null)
                        {
                            if (CommonHelper.IsConnectionPossible(singleRadio))
                            {
                                radioModel.NetworkId = singleRadio.NetworkId;
                            }
                            else
                            {
                                CommonHelper.ShowMessage(String.Format(AppResource.LocationMapViewDeviceMaxNetworkSizeLimitReachedMeassage, singleRadio.NetworkId, singleRadio.Device.DeviceMetadata.MaxNetworkSize));
                            }
                        }
                    }
                }
            }

            int deviceId;
            // A model missing from the dictionary leaves deviceId at 0, so naming starts at suffix
            // 1.
            _deviceNameSuffixDictionary.TryGetValue(modelMetadaDataModel.ModelId, out deviceId);
            DeviceModel foundDevice = null;
            string newDeviceName;
            // Example: ShortName "AP" with stored suffix 3 tries "AP-4"; if a device named "ap-4"
            // exists in any case, it tries "AP-5"; SingleOrDefault throws if two devices already
            // share the tried name.
            do
            {
                deviceId++;
                newDeviceName = deviceModel.DeviceMetadata.ShortName + "-" + deviceId;

                string deviceNameUpper = newDeviceName.ToUpper();
                foundDevice = AppRepository.Instance.DeviceDictionary.Values.SingleOrDefault(d => d.DeviceName.ToUpper() == deviceNameUpper);
            } while (foundDevice != null);
            // Stored so the next device of the model starts after this suffix.
            _deviceNameSuffixDictionary[modelMetadaDataModel.ModelId] = deviceId;
            deviceModel.DeviceName = newDeviceName;
            deviceModel.DeviceCoordinate = xyCoordinate;
            deviceModel.DeviceGPSCoordinate = gpsCoordinate;
            // No image is created here; the repository's Add event reaches
            // DeviceDictionary_CollectionChanged, which draws the device.
            AppRepository.Instance.DeviceDictionary.Add(deviceModel.DeviceKey, deviceModel);
            AppRepository.Instance.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED;
        }

        void devicesGrid_DragStopped()
        {
            // The list drag is over, so the map goes back to idle and forgets the dragged
            // operating mode.
            OpMode = LocationMapMode.Arrow;
            this._draggingOperatingMode = null;
        }

        private void locationMap_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void locationMap_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the map during a move puts the device back at its start coordinate,
            // recomputes GPS and sends one position command, replacing any throttled update.
            if (this.OpMode == LocationMapMode.MoveDevice)
            {
                DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(_draggingImage.Tag.ToString());
                if (deviceModel != null)
                {
                    deviceModel.DeviceCoordinate = _prevPositionOfDevice;
                    CalculateGPSCoordinate(deviceModel);
                    _hasDeviceChangePendingRequest = false;
                    _deviceChangeCommandInProgress = false;
                    new BackgroundWorkerCommand
                    {
                        DoWork = BackgroundHelper.DevicePositionChanged,
                        Completed = DevicePositionChangedCommandCompleted
                    }.Execute(deviceModel);
                }
                ResetDraggingImage();
            }
            // After the move branch above, every mode except AddNewDevice returns to Arrow.
            if (OpMode != LocationMapMode.AddNewDevice)
            {
                OpMode = LocationMapMode.Arrow;
            }
            // A new-device drag that leaves the map removes its image from the canvas and drops
            // the drag state.
            if (OpMode == LocationMapMode.AddNewDevice)
            {
                OpMode = (LocationMapMode.Arrow);
                locationMap.Children.Remove(_draggingImage);

                ResetDraggingImage();
            }
        }

        void DevicesWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
                // Records the device list as hidden for the session and switches its toolbar
                // tooltip and menu text to "show".
                SessionConfigModel.Instance.DisplayDeviceListWindow = false;
                HideDeviceListWindowSetting();
        }

        private void PreviewWindow_DragStarted(object sender, MouseButtonEventArgs e)
        {
            // Remembers where in the navigator window the press landed and captures the mouse so
            // drag moves keep arriving outside it.
            IsPreviewWindowInDragMode = true;
            _currentDragWindowMouseLocation = e.GetPosition(PreviewWindow);
            PreviewWindow.CaptureMouse();
        }

        void PreviewWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Records the navigator as hidden for the session and switches its toolbar tooltip and
            // menu text to "show".
            SessionConfigModel.Instance.DisplayNavigatorWindow = false;
            HideNavigatorWindowSetting();
        }

        private void previewFrameCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a navigator pan at the press point; the release handler on previewImageGrid
            // ends it.
            SetCustomCursor(previewFrameCanvas, customCursor["Pan"]);
            _prevPositionNavigaor = e.GetPosition(previewFrameCanvas);
            NavigatorOpMode = NavigatorMode.PanMode;
        }

        private void previewFrameCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only the cursor changes on release; previewImageGrid_MouseLeftButtonUp resets the
            // pan state.
            SetCustomCursor(previewFrameCanvas, customCursor["MouseMove"]);
        }

        private void previewFrameCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            // The arrow cursor is restored only when no navigator pan is running.
            if (NavigatorOpMode == NavigatorMode.Arrow)
            {
                SetCustomCursor(previewFrameCanvas, Cursors.Arrow);
            }
        }

        private void previewFrameCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // The pan cursor while dragging, the move cursor otherwise; SetCustomCursor shows the
            // arrow instead when the view cannot pan.
            if (NavigatorOpMode == NavigatorMode.PanMode)
            {
                SetCustomCursor(previewFrameCanvas, customCursor["Pan"]);
            }
            else
            {
                SetCustomCursor(previewFrameCanvas, customCursor["MouseMove"]);
            }
        }

        private void previewImageGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the navigator ends any navigator pan and clears its start point.
            _prevPositionNavigaor.X = 0;
            _prevPositionNavigaor.Y = 0;
            NavigatorOpMode = NavigatorMode.Arrow;
            SetCustomCursor(previewFrameCanvas, Cursors.Arrow);

        }

        private void previewFrameCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            SetCustomCursor(previewFrameCanvas, customCursor["MouseMove"]);
        }

        private void previewImageGrid_MouseMove(object sender, MouseEventArgs e)
        {
            String serviceName = "previewImageGrid_MouseMove";
            try
            {
                // Pan receives the press point as current and the pointer as previous, so the
                // delta is press minus pointer: dragging the frame 10 px right gives -10 and
                // shifts the map content left, the reverse of a drag on the map itself.
                if (NavigatorOpMode == NavigatorMode.PanMode)
                {
                    Point p = new Point();
                    try
                    {
                        // GetPosition can throw, for example while the element is not in a visual
                        // tree; the move is then ignored.
                        p = e.GetPosition(previewFrameCanvas);
                    }
                    catch
                    {
                        return;
                    }
                    // The press point is not updated here, so each move pans by the whole distance
                    // from the press point; links follow because their ends are taken from device
                    // image positions.
                    Pan(_prevPositionNavigaor, p);
                    RedrawLinks();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.AddLog(Severity.ERROR, LocationMap.NameSpace, LocationMap.ClassName, serviceName, "", ex);
            }
        }

        private void previewImageGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing inside the navigator ends the navigator pan.
            _prevPositionNavigaor.X = 0;
            _prevPositionNavigaor.Y = 0;
            NavigatorOpMode = NavigatorMode.Arrow;
        }

        private void MainRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            StopDraggingFloatingWindow();
        }

        private void MainRoot_MouseMove(object sender, MouseEventArgs e)
        {
        }
        #endregion events

        #region floating windows and grid lines
        /// <summary>
        /// Stop dragging floating window.
        /// </summary>
        private void StopDraggingFloatingWindow()
        {
        }

        /// <summary>
        /// Drag floating window.
        /// </summary>
        /// <param name="currentWindow">Contais floating window.</param>
        /// <param name="e">Contains MouseEventArgs.</param>
        private void DragFloatingWindow(FloatingWindow currentWindow, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Display navigator window setting.
        /// </summary>
        public void DisplayNavigatorWindowSetting()
        {
            // While the navigator is shown, its toolbar tooltip offers "hide" and its menu header
            // shows the "off" text.
            ToolTipService.SetToolTip((System.Windows.Application.Current.MainWindow as MainWindow).NavigatorToolbarButton, AppResource.LocationMapViewNavigatorToolbarButtonHideNavigatorToolTip);

            MenuItem showHideNavigatorMenuItem = (System.Windows.Application.Current.MainWindow as MainWindow).NavigatorViewMenuItem;
            showHideNavigatorMenuItem.Header = AppResource.FileMenuItemViewNavigatorOff;
        }

        /// <summary>
        /// Hide navigator window setting.
        /// </summary>
        public void HideNavigatorWindowSetting()
        {
            // While the navigator is hidden, its toolbar tooltip offers "show" and its menu header
            // shows the "on" text.
            ToolTipService.SetToolTip((System.Windows.Application.Current.MainWindow as MainWindow).NavigatorToolbarButton, AppResource.LocationMapViewNavigatorToolbarButtonShowNavigatorToolTip);

            MenuItem showHideNavigatorMenuItem = (System.Windows.Application.Current.MainWindow as MainWindow).NavigatorViewMenuItem;
            showHideNavigatorMenuItem.Header = AppResource.FileMenuItemViewNavigatorOn;
        }


        /// <summary>
        /// Hide grid lines.
        /// </summary>
        public void HideGridLines()
        {
            // Lines are only collapsed, not removed, so the next ruler pass can still reuse them
            // by index.
            if (verticalGridLines != null)
            {
                foreach (Line line in verticalGridLines)
                {
                    line.Visibility = Visibility.Collapsed;
                }
            }
            if (horizontalGridLines != null)
            {
                foreach (Line line in horizontalGridLines)
                {
                    line.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Show grid lines.
        /// </summary>
        public void ShowGridLines()
        {
            // One brush is parsed once and shared by every grid line.
            SolidColorBrush gridLineColor = CommonHelper.GetColorFromHex(_gridLineColor);
            if (verticalGridLines != null)
            {
                foreach (Line line in verticalGridLines)
                {
                    line.Visibility = Visibility.Visible;
                    line.Stroke = gridLineColor;
                }
            }
            if (horizontalGridLines != null)
            {
                foreach (Line line in horizontalGridLines)
                {
                    line.Visibility = Visibility.Visible;
                    line.Stroke = gridLineColor;
                }
            }
        }

        /// <summary>
        /// Adds a new grid line.
        /// </summary>
        /// <param name="x1">Contains x1 value.</param>
        /// <param name="y1">Contains y1 value.</param>
        /// <param name="x2">Contains x2 value.</param>
        /// <param name="y2">Contains y2 value.</param>
        /// <returns>Contains the line object.</returns>
        private Line AddNewGridLine(double x1, double y1, double x2, double y2)
        {
            Line line = new Line();
            line.X1 = x1;
            line.Y1 = y1;
            line.X2 = x2;
            line.Y2 = y2;
            // The look of the line comes from the "GridLinesStyle" resource of this control.
            line.Style = (Style)this.Resources["GridLinesStyle"];
            // New lines follow the current grid flag, so a ruler redraw does not bring hidden
            // grids back.
            if (_displayGridLines)
            {
                line.Visibility = Visibility.Visible;
            }
            else
            {
                line.Visibility = Visibility.Collapsed;
            }
            // Grid lines live on locationMap, beside the device images and link lines.
            locationMap.Children.Add(line);
            return line;
        }
        #endregion floating windows and grid lines

        #region floorplan custom methods
        /// <summary>
        /// Adds a new grid line to Horizontal Scale.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="intervalValue">Contains the interval value.</param>
        void rcHorizontal_DrawMajorIntervalMarkingLineEvent(Object sender, double intervalValue)
        {
            // The horizontal ruler marks x positions, so its grid line is vertical on screen,
            // running the full map height at that x.
            if (horizontalGridLines == null)
            {
                horizontalGridLines = new List<Line>();
            }
            // Pass counter: DrawRulerGridLines resets it before DrawControl, so the first mark
            // reuses index 0.
            _horizontalRulerGridLinesCntr++;

            // Example: with 12 stored lines, the 5th event of a pass updates the line at index 4;
            // with 0 stored, as after RemoveHorizontalRulerGridLines, every event appends a new
            // line.
            if (horizontalGridLines.Count < _horizontalRulerGridLinesCntr)
            {
                Line horizontalGridLine = AddNewGridLine(intervalValue, 0, intervalValue, locationMap.ActualHeight);
                horizontalGridLines.Add(horizontalGridLine);
            }
            else
            {
                RefreshHorizontalRulerGridLines(intervalValue, 0, intervalValue, locationMap.ActualHeight);
            }
        }

        private void RefreshHorizontalRulerGridLines(double x1, double y1, double x2, double y2)
        {
            try
            {
                // Reuses the line at the current pass position; any exception, such as an index
                // outside the list, is caught and ignored so the ruler draw continues.
                Line nextHorizontalGridLine = horizontalGridLines[(_horizontalRulerGridLinesCntr - 1)];
                nextHorizontalGridLine.X1 = x1;
                nextHorizontalGridLine.Y1 = y1;
                nextHorizontalGridLine.X2 = x2;
                nextHorizontalGridLine.Y2 = y2;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Removes horizontal ruler grid lines.
        /// </summary>
        private void RemoveHorizontalRulerGridLines()
        {
            // Removes the lines from the canvas and empties the list, so the next ruler pass
            // creates new ones.
            if (horizontalGridLines != null)
            {
                foreach (Line line in horizontalGridLines)
                {
                    locationMap.Children.Remove(line);
                }
                horizontalGridLines.Clear();
            }
        }

        /// <summary>
        /// Adds a new grid line to Vertical Scale.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="intervalValue">Contains the interval value.</param>
        void rcVertical_DrawMajorIntervalMarkingLineEvent(Object sender, double intervalValue)
        {
            // The vertical ruler marks y positions, so its grid line is horizontal on screen,
            // running the full map width at that y.
            if (verticalGridLines == null)
            {
                verticalGridLines = new List<Line>();
            }
            _verticalRulerGridLinesCntr++;

            if (verticalGridLines.Count < _verticalRulerGridLinesCntr)
            {
                Line verticalGridLine = AddNewGridLine(0, intervalValue, locationMap.ActualWidth, intervalValue);
                verticalGridLines.Add(verticalGridLine);
            }
            else
            {
                RefreshVerticalRulerGridLines(0, intervalValue, locationMap.ActualWidth, intervalValue);
            }
        }

        private void RefreshVerticalRulerGridLines(double x1, double y1, double x2, double y2)
        {
            try
            {
                // Reuses the line at the current pass position; any exception is caught and
                // ignored.
                Line nextVerticalGridLine = verticalGridLines[(_verticalRulerGridLinesCntr - 1)];
                nextVerticalGridLine.X1 = x1;
                nextVerticalGridLine.Y1 = y1;
                nextVerticalGridLine.X2 = x2;
                nextVerticalGridLine.Y2 = y2;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Removes vertical ruler grid lines.
        /// </summary>
        private void RemoveVerticalRulerGridLines()
        {
            // Removes the lines from the canvas and empties the list, so the next ruler pass
            // creates new ones.
            if (verticalGridLines != null)
            {
                foreach (Line line in verticalGridLines)
                {
                    locationMap.Children.Remove(line);
                }
                verticalGridLines.Clear();
            }
        }

        /// <summary>
        /// Removes extra Grid lines.
        /// </summary>
        /// <param name="gridLines">Contains grid lines.</param>
        /// <param name="gridLineCntr">Contains the count.</param>
        private void RemoveExtraGridLines(List<Line> gridLines, int gridLineCntr)
        {
            // Keeps the first gridLineCntr lines and drops the rest; example: 12 lines and a count
            // of 9 remove indices 9 to 11. The list must exist and the count must not exceed its
            // length, or GetRange throws.
            List<Line> extraGridLines = gridLines.GetRange(gridLineCntr, (gridLines.Count - gridLineCntr));
            List<Line> deletedGridLines = new List<Line>();
            foreach (Line line in extraGridLines)
            {
                deletedGridLines.Add(line);
            }
            if (deletedGridLines.Count > 0)
            {
                foreach (Line line in deletedGridLines)
                {
                    this.locationMap.Children.Remove(line);
                }
                // The canvas is cleared first, then the list, so no removed line stays on screen.
                gridLines.RemoveRange(gridLineCntr, (gridLines.Count - gridLineCntr));
            }
        }

        /// <summary>
        /// previewFrameCanvas Loaded event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains EventArgs.</param>
        private void previewFrameCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            // Relies on InitPanAndZoom having already created _scaleTransformNavFrame; the frame
            // starts as the canvas size times the navigator scale.
            previewFrame.Height = previewFrameCanvas.ActualHeight * _scaleTransformNavFrame.ScaleY;
            previewFrame.Width = previewFrameCanvas.ActualWidth * _scaleTransformNavFrame.ScaleX;
            // The system cursor is hidden here, and SetCustomCursor sets the cursor through
            // Mouse.SetCursor as the pointer enters and moves.
            previewFrameCanvas.Cursor = System.Windows.Input.Cursors.None;
        }

        /// <summary>
        /// verticalScaleCanvas SizeChanged event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains EventArgs.</param>
        private void verticalScaleCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Rebuilds the vertical ruler for its new canvas size and reapplies the interval.
            rcVertical.InitScale();
            rcVertical.ScaleHeight = verticalScaleCanvas.ActualHeight;
            rcVertical.ScaleWidth = verticalScaleCanvas.ActualWidth;
            SetRulerProperties(rcVertical, RulerControl.OrientationType.Vertical);
        }

        /// <summary>
        /// horizontalScaleCanvas SizeChanged event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains EventArgs.</param>
        private void horizontalScaleCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Rebuilds the horizontal ruler for its new canvas size and reapplies the interval.
            rcHorizontal.InitScale();
            rcHorizontal.ScaleHeight = horizontalScaleCanvas.ActualHeight;
            rcHorizontal.ScaleWidth = horizontalScaleCanvas.ActualWidth;
            SetRulerProperties(rcHorizontal, RulerControl.OrientationType.Horizontal);
        }

        public void DisplayGridWindowSetting()
        {
            // While the grid settings window is shown, its toolbar tooltip offers "hide" and its
            // menu header shows the "off" text.
            ToolTipService.SetToolTip((System.Windows.Application.Current.MainWindow as MainWindow).GridToolbarButton, AppResource.LocationMapViewGridToolbarButtonHideGridSettingsToolTip);
            MenuItem gridSettingsWindowMenuItem = (System.Windows.Application.Current.MainWindow as MainWindow).GridSettingsViewMenuItem;
            gridSettingsWindowMenuItem.Header = AppResource.FileMenuItemViewGridOff;
        }
        public void HideGridWindowSetting()
        {
            // While the grid settings window is hidden, its toolbar tooltip offers "show" and its
            // menu header shows the "on" text.
            ToolTipService.SetToolTip((System.Windows.Application.Current.MainWindow as MainWindow).GridToolbarButton, AppResource.LocationMapViewGridToolbarButtonShowGridSettingsToolTip);
            MenuItem gridSettingsWindowMenuItem = (System.Windows.Application.Current.MainWindow as MainWindow).GridSettingsViewMenuItem;
            gridSettingsWindowMenuItem.Header = AppResource.FileMenuItemViewGridOn;
        }
        public void DisplayDeviceListWindowSetting()
        {
            // Places the device list before updating its tooltip and menu text.
            SetDeviceListWindow();
            ToolTipService.SetToolTip((System.Windows.Application.Current.MainWindow as MainWindow).DeviceListToolbarButton, AppResource.LocationMapViewDeviceListToolbarButtonHideDevicesListToolTip);
            MenuItem deviceListViewMenuItem = (System.Windows.Application.Current.MainWindow as MainWindow).DeviceListViewMenuItem;
            deviceListViewMenuItem.Header = AppResource.FileMenuItemViewDeviceListOff;
        }
        public void HideDeviceListWindowSetting()
        {
            // While the device list is hidden, its toolbar tooltip offers "show" and its menu
            // header shows the "on" text.
            ToolTipService.SetToolTip((System.Windows.Application.Current.MainWindow as MainWindow).DeviceListToolbarButton, AppResource.LocationMapViewDeviceListToolbarButtonShowDevicesListToolTip);
            MenuItem deviceListViewMenuItem = (System.Windows.Application.Current.MainWindow as MainWindow).DeviceListViewMenuItem;
            deviceListViewMenuItem.Header = AppResource.FileMenuItemViewDeviceListOn;
        }

        public void DisplayDeviceTagWindowSetting()
        {
            // Places the device tag window before updating its tooltip and menu text.
            SetDeviceTagWindow();
            ToolTipService.SetToolTip((System.Windows.Application.Current.MainWindow as MainWindow).DeviceTagToolbarButton, AppResource.LocationMapViewDeviceTagToolbarButtonHideSettingToolTip);
            MenuItem deviceTagViewMenuItem = (System.Windows.Application.Current.MainWindow as MainWindow).DeviceTagViewMenuItem;
            deviceTagViewMenuItem.Header = AppResource.FileMenuItemViewDeviceTagOff;
        }
        public void HideDeviceTagWindowSetting()
        {
            // While the device tag window is hidden, its toolbar tooltip offers "show" and its
            // menu header shows the "on" text.
            ToolTipService.SetToolTip((System.Windows.Application.Current.MainWindow as MainWindow).DeviceTagToolbarButton, AppResource.LocationMapViewDeviceTagToolbarButtonShowSettingToolTip);
            MenuItem deviceTagViewMenuItem = (System.Windows.Application.Current.MainWindow as MainWindow).DeviceTagViewMenuItem;
            deviceTagViewMenuItem.Header = AppResource.FileMenuItemViewDeviceTagOn;
        }

        /// <summary>
        /// locationMap SizeChanged event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains EventArgs.</param>
        private void locationMap_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (System.Windows.Application.Current.MainWindow as MainWindow).SetOpacitySliderWindow();
            (System.Windows.Application.Current.MainWindow as MainWindow).SetZoomSliderWindow();
            // A map resize resets zoom and pan, rescales, repositions every device and link, and
            // rebuilds the transforms around the new centre.
            SetDeviceListWindow();
            // ResetZoom sets _zoomFactor to 1 before calling Zoom(1.0), so that call changes
            // nothing; the view returns to zoom 1 through InitPanAndZoom below. Because of this,
            // the first resize does not touch transforms that do not exist yet.
            ResetZoom();
            // Devices are placed with the new scale, zoom 1 and zero pan.
            CalculatePerUnitPixelValue();
            foreach (ImageLabel newDeviceImage in _deviceImageDictionary.Values)
            {
                SetDevicePosition(newDeviceImage);
            }
            RedrawLinks();
            // Fresh identity transforms centred on the new map size replace the old ones.
            InitPanAndZoom();
        }

        /// <summary>
        /// MainRoot SizeChanged event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains EventArgs.</param>
        private void MainRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // LayoutRoot fills MainRoot minus the border's padding and thickness on each side;
            // example: 1000 wide with padding 5+5 and border 1+1 gives 988.
            LayoutRoot.Height = MainRoot.ActualHeight - LocationMapBorder.Padding.Top - LocationMapBorder.Padding.Bottom - LocationMapBorder.BorderThickness.Top - LocationMapBorder.BorderThickness.Bottom;
            LayoutRoot.Width = MainRoot.ActualWidth - LocationMapBorder.Padding.Left - LocationMapBorder.Padding.Right - LocationMapBorder.BorderThickness.Left - LocationMapBorder.BorderThickness.Right;
            
        }

        /// <summary>
        /// Sets device list window.
        /// </summary>
        private void SetDeviceListWindow()
        {
            // Works only while the list is visible and measured, since clamping needs its actual
            // size.
            if (DeviceListChildWindow.IsVisible)
            {
                if ((DeviceListChildWindow.ActualWidth > 0) && (DeviceListChildWindow.ActualHeight > 0))
                {
                    // A saved position is kept unless the right or bottom edge would pass the
                    // MainRoot edge minus the margin.
                    if (SessionConfigModel.Instance.DeviceListWindowLocation != null)
                    {
                        if (SessionConfigModel.Instance.DeviceListWindowLocation.Value.X > MainRoot.ActualWidth - DeviceListChildWindow.ActualWidth - _boundLocX)
                        {
                            Canvas.SetLeft(DeviceListChildWindow, MainRoot.ActualWidth - DeviceListChildWindow.ActualWidth - _boundLocX);
                        }
                        else
                        {
                            Canvas.SetLeft(DeviceListChildWindow, SessionConfigModel.Instance.DeviceListWindowLocation.Value.X);
                        }

                        if (SessionConfigModel.Instance.DeviceListWindowLocation.Value.Y > MainRoot.ActualHeight - DeviceListChildWindow.ActualHeight - _boundLocY)
                        {
                            Canvas.SetTop(DeviceListChildWindow, MainRoot.ActualHeight - DeviceListChildWindow.ActualHeight - _boundLocY);
                        }
                        else
                        {
                            Canvas.SetTop(DeviceListChildWindow, SessionConfigModel.Instance.DeviceListWindowLocation.Value.Y);
                        }
                    }
                    else
                    {
                        // With no saved position, the first placement puts the list 372 px from
                        // the right and 510 px from the bottom of MainRoot; the flag stops later
                        // resizes from moving it again.
                        if (!initialDeviceListPosition)
                        {
                            DeviceListChildWindow.Left = MainRoot.ActualWidth - 372;
                            DeviceListChildWindow.Top = MainRoot.ActualHeight - 510;
                            initialDeviceListPosition = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets device tag window.
        /// </summary>
        private void SetDeviceTagWindow()
        {
            // Same clamping as the device list; with no saved position the window goes to the
            // top-left corner, 20 px in.
            if (DeviceTagChildWindow.IsVisible)
            {
                if ((DeviceTagChildWindow.ActualWidth > 0) && (DeviceTagChildWindow.ActualHeight > 0))
                {
                    if (SessionConfigModel.Instance.DeviceTagWindowLocation != null)
                    {
                        if (SessionConfigModel.Instance.DeviceTagWindowLocation.Value.X > MainRoot.ActualWidth - DeviceTagChildWindow.ActualWidth - _boundLocX)
                        {
                            Canvas.SetLeft(DeviceTagChildWindow, MainRoot.ActualWidth - DeviceTagChildWindow.ActualWidth - _boundLocX);
                        }
                        else
                        {
                            Canvas.SetLeft(DeviceTagChildWindow, SessionConfigModel.Instance.DeviceTagWindowLocation.Value.X);
                        }

                        if (SessionConfigModel.Instance.DeviceTagWindowLocation.Value.Y > MainRoot.ActualHeight - DeviceTagChildWindow.ActualHeight - _boundLocY)
                        {
                            Canvas.SetTop(DeviceTagChildWindow, MainRoot.ActualHeight - DeviceTagChildWindow.ActualHeight - _boundLocY);
                        }
                        else
                        {
                            Canvas.SetTop(DeviceTagChildWindow, SessionConfigModel.Instance.DeviceTagWindowLocation.Value.Y);
                        }
                    }
                    else
                    {
                        DeviceTagChildWindow.Left = _boundLocX;
                        DeviceTagChildWindow.Top = _boundLocY;
                    }
                }
            }
        }
        #endregion floorplan custom methods

        #region zoom and pan
        /// <summary>
        /// Resets the zoom.
        /// </summary>
        private void ResetZoom()
        {
            // Clears every pan value, then the zoom state; the transforms themselves are left as
            // they are.
            _panX = 0d;
            _panY = 0d;
            _previousDiffPanX = 0d;
            _previousDiffPanY = 0d;
            _tempPanX = 0d;
            _tempPanY = 0d;
            _availablePanY = 0d;
            _availablePanX = 0d;

            _zoomFactor = 1.0d;
            _preZoomFactor = 1.0d;
            _origin = new Point(0d, 0d);
            _prevPosition = new Point(0d, 0d);
            _prevPositionNavigaor = new Point(0d, 0d);
            _startPoint = new Point(0d, 0d);
            // _zoomFactor is already 1 here, so this call returns at once.
            Zoom(1.0);
        }

        /// <summary>
        /// Inits the pan and zoom.
        /// </summary>
        private void InitPanAndZoom()
        {
            // Convert.ToInt16 rounds half to even and throws OverflowException for values above
            // 32767.
            _zoomCenterX = Convert.ToInt16(locationMap.ActualWidth / 2);
            _zoomCenterY = Convert.ToInt16(locationMap.ActualHeight / 2);
            // The map canvas scales about its centre, then translates by the pan.
            _scaleTransform = new ScaleTransform();
            _scaleTransform.CenterX = _zoomCenterX;
            _scaleTransform.CenterY = _zoomCenterY;
            _translateTransform = new TranslateTransform();

            _transformGroup = new TransformGroup();
            _transformGroup.Children.Add(_scaleTransform);
            _transformGroup.Children.Add(_translateTransform);
            // Replacing the group drops any earlier zoom and pan on the canvas.
            locationMapImageCanvas.RenderTransform = _transformGroup;

            // The navigator scale also pivots on the map's centre values.
            _scaleTransformNavFrame = new ScaleTransform();
            _scaleTransformNavFrame.CenterX = _zoomCenterX;
            _scaleTransformNavFrame.CenterY = _zoomCenterY;
            _translateTransformNavFrame = new TranslateTransform();

            _transformGroupNavFrame = new TransformGroup();
            _transformGroupNavFrame.Children.Add(_scaleTransformNavFrame);
            _transformGroupNavFrame.Children.Add(_translateTransformNavFrame);
            // The frame gets only the translation, and the canvas holding it gets the scale and
            // translation.
            previewFrame.RenderTransform = _translateTransformNavFrame;
            previewFrameCanvas.RenderTransform = _transformGroupNavFrame;
        }

        /// <summary>
        /// Gets the unit per pixel.
        /// </summary>
        /// <param name="currZoom">Zoom value.</param>
        /// <returns>Returns the UnitPerPixel value.</returns>
        private float GetUnitPerPixel(double currZoom)
        {
            // Pixels per floor unit at a zoom, along the axis CalculatePerUnitPixelValue chose;
            // example: parent 800 wide, floor 100 wide, zoom 2 gives 800 / 50 = 16.
            float currFloorWidth = GetCurrentFloorWidth(currZoom);
            float currFloorHeight = GetCurrentFloorHeight(currZoom);
            if (_unitHPixelValue < _unitVPixelValue)
            {
                return (float)locationMapParent.ActualWidth / currFloorWidth;
            }
            else if (_unitVPixelValue < _unitHPixelValue)
            {
                return (float)locationMapParent.ActualHeight / currFloorHeight;
            }
            else
            {
                return (float)locationMapParent.ActualWidth / currFloorWidth;
            }
        }

        /// <summary>
        /// Gets the width of the current floor.
        /// </summary>
        /// <param name="currZoom">Zoom value.</param>
        /// <returns>Returns the current floor width.</returns>
        private float GetCurrentFloorWidth(double currZoom)
        {
            // Visible floor width: 100 units at zoom 2 gives 50; at zoom 1 or below the full width
            // is returned.
            if (currZoom > 1)
            {
                return (float)(_dimX / currZoom);
            }
            else
            {
                return _dimX;
            }
        }

        /// <summary>
        /// Gets the height of the current floor.
        /// </summary>
        /// <param name="currZoom">Zoom value.</param>
        /// <returns>Returns the current floor height.</returns>
        private float GetCurrentFloorHeight(double currZoom)
        {
            // Visible floor height: at zoom 2 half the height; at zoom 1 or below the full height.
            if (currZoom > 1)
            {
                return (float)(_dimY / currZoom);
            }
            else
            {
                return _dimY;
            }
        }

        /// <summary>
        /// Gets the ruler start point.
        /// </summary>
        /// <param name="currZoom">Zoom value.</param>
        /// <param name="point">Point value.</param>
        /// <returns>Returns the start point.</returns>
        private Point GetRulerStartPoint(double currZoom, Point point)
        {
            // Converts the pixel start offset into floor units by dividing by the scale times the
            // _zoomFactor field; Abs drops the sign. Example: 400 px at 8 px per unit and zoom 2
            // gives 25 units.
            Point startPoint = new Point();
            startPoint.X = Math.Abs((point.X) / (_unitPixelValue * _zoomFactor));
            startPoint.Y = Math.Abs((point.Y) / (_unitPixelValue * _zoomFactor));
            return startPoint;
        }

        /// <summary>
        /// Gets the major marking value.
        /// </summary>
        /// <param name="currZoom">Zoom value.</param>
        /// <returns>Returns the major interval.</returns>
        private float GetMajorMarkingValue(double currZoom)
        {
            // Visible floor size divided by the number of 50 px steps across the full floor;
            // example: 100 units, 8 px per unit, zoom 2 give 50 / 16 = 3.125; at zoom 1 this
            // matches SetRulerProperties.
            if (_unitHPixelValue < _unitVPixelValue)
            {
                return (GetCurrentFloorWidth(currZoom) / ((float)(_unitPixelValue * _dimX) / (float)MajorIntervalPixelValue));
            }
            else if (_unitVPixelValue < _unitHPixelValue)
            {
                return (GetCurrentFloorHeight(currZoom) / ((float)(_unitPixelValue * _dimY) / (float)MajorIntervalPixelValue));
            }
            else
            {
                return (GetCurrentFloorWidth(currZoom) / ((float)(_unitPixelValue * _dimX) / (float)MajorIntervalPixelValue));
            }
        }

        /// <summary>
        /// Draws the ruler with grid lines.
        /// </summary>
        /// <param name="ruler">Ruler control.</param>
        /// <param name="unitPixelValue">Contains the unit pixel value.</param>
        /// <param name="startPoint">Contains start point.</param>
        private void DrawRulerWithGridLines(RulerControl ruler, float unitPixelValue, Point startPoint)
        {
            // Sets the ruler's zoomed scale and the interval for the current zoom before redrawing
            // with grid lines.
            ruler.UnitPixelValue = unitPixelValue;
            _majorInterval = GetMajorMarkingValue(_zoomFactor);

            // Intervals under one unit keep their fraction; larger ones go through
            // GetNumberNearerTo5Or0 after truncation.
            if (_majorInterval < 1)
            {
                ruler.MajorInterval = _majorInterval;
            }
            else
            {
                ruler.MajorInterval = GetNumberNearerTo5Or0((int)_majorInterval);
            }
            DrawRulerGridLines(ruler, startPoint);
        }

        /// <summary>
        /// Draws the ruler grid lines.
        /// </summary>
        /// <param name="ruler">Ruler control.</param>
        /// <param name="startPoint">Start point.</param>
        private void DrawRulerGridLines(RulerControl ruler, Point startPoint)
        {
            // The vertical ruler starts at the Y offset and the horizontal one at the X offset.
            if (ruler.Orientation == RulerControl.OrientationType.Vertical)
            {
                ruler.StartValue = startPoint.Y;
                // Resetting the counter makes the marking events reuse stored lines from index 0.
                _verticalRulerGridLinesCntr = 0;
                ruler.DrawControl();
                // Lines left over from a pass with more marks are removed afterwards.
                RemoveExtraGridLines(verticalGridLines, _verticalRulerGridLinesCntr);
            }
            else
            {
                ruler.StartValue = startPoint.X;
                _horizontalRulerGridLinesCntr = 0;
                ruler.DrawControl();
                RemoveExtraGridLines(horizontalGridLines, _horizontalRulerGridLinesCntr);
            }
        }

        /// <summary>
        /// Zoom the Canvas.
        /// </summary>
        /// <param name="SliderZoomValue">Contains the zoom value.</param>
        public void Zoom(Double SliderZoomValue)
        {
            // Applies a new zoom: the start point, rulers, device images and canvas scale all move
            // by the ratio between new and previous zoom; an unchanged value does nothing.
            if (this._zoomFactor != SliderZoomValue)
            {
                _preZoomFactor = _zoomFactor;
                _zoomFactor = SliderZoomValue;

                // The start point is scaled about the zoom centre by the ratio new/previous.
                _startPoint = ZoomPoint(_zoomFactor, _preZoomFactor, _startPoint);

                Point startPoint = GetRulerStartPoint(_zoomFactor, _startPoint);
                // Rulers are drawn with the zoomed scale and the start in floor units.
                float unitPixelValue = GetUnitPerPixel(_zoomFactor);
                DrawRulerWithGridLines(rcVertical, unitPixelValue, startPoint);
                DrawRulerWithGridLines(rcHorizontal, unitPixelValue, startPoint);

                // Device images are repositioned one by one because they sit on locationMap,
                // outside the scaled canvas.
                foreach (ImageLabel newDeviceImage in _deviceImageDictionary.Values)
                {
                    ZoomImage(_zoomFactor, _preZoomFactor, newDeviceImage);
                }
                ZoomCanvas();
                // New pan limits for this zoom; example: 800 px wide at zoom 2 gives 800 - 400 =
                // 400, and at zoom 1 it gives 0.
                _availablePanX = ((locationMap.ActualWidth / 2) * _zoomFactor) - (locationMap.ActualWidth / 2);
                _availablePanY = ((locationMap.ActualHeight / 2) * _zoomFactor) - (locationMap.ActualHeight / 2);
                double currXOffset;
                double currYOffset;
                // Only zooming out can leave the view past the new limits, so the offset is then
                // pulled back to the edge through Pan.
                if (_preZoomFactor > _zoomFactor)
                {
                    // Example: zoom from 2 to 1 with _panX 100 gives an offset of 100 against a
                    // limit of 0, so Pan receives a delta of -100 and _panX ends at 0.
                    currXOffset = _panX * _zoomFactor;
                    currYOffset = _panY * _zoomFactor;
                    if (currXOffset > _availablePanX)
                    {
                        Pan(new Point(_availablePanX, 0), new Point(currXOffset, 0));
                    }
                    if (currXOffset < (0 - _availablePanX))
                    {
                        Pan(new Point((0 - _availablePanX), 0), new Point(currXOffset, 0));
                    }
                    if (currYOffset > _availablePanY)
                    {
                        Pan(new Point(0, _availablePanY), new Point(0, currYOffset));
                    }
                    if (currYOffset < (0 - _availablePanY))
                    {
                        Pan(new Point(0, (0 - _availablePanY)), new Point(0, currYOffset));
                    }
                }
                // Stored in the session so the view can be restored later.
                SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.PanStartPoint = _startPoint;
                SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.Zoom = this._zoomFactor;
            }
        }

        /// <summary>
        /// Zoom the canvas.
        /// </summary>
        private void ZoomCanvas()
        {
            // Multiplying by new/previous keeps the scale equal to the zoom, as it starts at 1;
            // example: 1 to 2 gives 2, then 2 to 4 gives 4.
            _scaleTransform.ScaleX = (_scaleTransform.ScaleX / _preZoomFactor) * _zoomFactor;
            _scaleTransform.ScaleY = (_scaleTransform.ScaleY / _preZoomFactor) * _zoomFactor;
            // The navigator scale moves the other way and stays at 1/zoom: 1, then 0.5, then 0.25.
            _scaleTransformNavFrame.ScaleX = (_scaleTransformNavFrame.ScaleX / _zoomFactor) * _preZoomFactor;
            _scaleTransformNavFrame.ScaleY = (_scaleTransformNavFrame.ScaleY / _zoomFactor) * _preZoomFactor;
            // The navigator frame shrinks with the visible part of the map.
            previewFrame.Height = previewFrameCanvas.ActualHeight * _scaleTransformNavFrame.ScaleY;
            previewFrame.Width = previewFrameCanvas.ActualWidth * _scaleTransformNavFrame.ScaleX;
        }

        /// <summary>
        /// Zooms the image.
        /// </summary>
        /// <param name="currZoom">Zoom value.</param>
        /// <param name="prevZoom">Prev Zoom Value.</param>
        /// <param name="img">ImageLabel control.</param>
        private void ZoomImage(double currZoom, double prevZoom, ImageLabel img)
        {
            if (img != null)
            {
                // The image is moved by its centre, not its top-left, so its icon stays the same
                // size and stays centred on its spot.
                double left = Canvas.GetLeft(img);
                double top = Canvas.GetTop(img);
                // Uses the image's own centre offset from ImageLabel.GetImageCenter.
                Point imgCenter = img.GetImageCenter();
                Point imgMposition = new Point((left + imgCenter.X), (top + imgCenter.Y));
                // Example: centre 400, image centre at 600, zoom 1 to 2 moves it to 400 + 200 x 2
                // = 800.
                imgMposition = ZoomPoint(currZoom, prevZoom, imgMposition);
                Canvas.SetLeft(img, (imgMposition.X - imgCenter.X));
                Canvas.SetTop(img, (imgMposition.Y - imgCenter.Y));
            }
        }

        /// <summary>
        /// Zooms the point.
        /// </summary>
        /// <param name="currZoom">Curr Zoom Value.</param>
        /// <param name="prevZoom">Prev Zoom Value.</param>
        /// <param name="pt">Point</param>
        /// <returns></returns>
        private Point ZoomPoint(double currZoom, double prevZoom, Point pt)
        {
            // A new ScaleTransform starts at scale 1, so the scale becomes currZoom/prevZoom about
            // the zoom centre.
            ScaleTransform newTransformation = new ScaleTransform();
            newTransformation.CenterX = _zoomCenterX;
            newTransformation.CenterY = _zoomCenterY;
            newTransformation.ScaleX = (newTransformation.ScaleX / prevZoom) * currZoom;
            newTransformation.ScaleY = (newTransformation.ScaleY / prevZoom) * currZoom;
            // Maps p to centre + (p - centre) x ratio; example: centre 400, p 500, ratio 2 gives
            // 600.
            return newTransformation.Transform(pt);
        }

        /// <summary>
        /// Pan the ImageLabel.
        /// </summary>
        /// <param name="img">ImageLabel control.</param>
        private void PanImage(ImageLabel img)
        {
            if (img != null)
            {
                // Shifts the image's top-left by the delta last applied by Pan.
                double left = Canvas.GetLeft(img);
                double top = Canvas.GetTop(img);
                Point imgMposition = new Point(left, top);
                imgMposition = PanPoint(imgMposition);
                Canvas.SetLeft(img, imgMposition.X);
                Canvas.SetTop(img, imgMposition.Y);
            }
        }

        /// <summary>
        /// Pans the point based on previous difference.
        /// </summary>
        /// <param name="pt">Point]</param>
        /// <returns></returns>
        private Point PanPoint(Point pt)
        {
            // Adds the last pan delta, which Pan may have shortened to reach the edge.
            return new Point(pt.X + _previousDiffPanX, pt.Y + _previousDiffPanY);
        }

        /// <summary>
        /// Location Map pan function.
        /// </summary>
        /// <param name="currentCoordinates">CurrentCoordinates</param>
        /// <param name="preCoordinates">PreviousCoordinates</param>
        private void Pan(Point currentCoordinates, Point preCoordinates)
        {
            // Applies a pointer drag as a pan clamped to ±_availablePanX/Y: it computes the delta,
            // stops at the edge, and then shifts rulers, images, transforms and the navigator
            // frame by the delta actually applied.
            bool withinPosXBoundary = false;
            bool withinPosYBoundary = false;
            // Delta in screen pixels; _panX stores it divided by zoom, and the on-screen offset is
            // _panX times zoom.
            _previousDiffPanX = currentCoordinates.X - preCoordinates.X;
            _tempPanX = (_panX + (_previousDiffPanX / _zoomFactor));
            _previousDiffPanY = currentCoordinates.Y - preCoordinates.Y;
            _tempPanY = (_panY + (_previousDiffPanY / _zoomFactor));
            // Tentative on-screen offset; example: zoom 2, _panX 150 and a drag of +150 give 150 +
            // 75 = 225, an offset of 450.
            double currXOffset = _tempPanX * _zoomFactor;
            // The sign of the delta decides which edge is checked: a positive delta checks the
            // upper limit, zero or negative checks the lower one.
            if (_previousDiffPanX > 0)
            {
                withinPosXBoundary = true;
            }
            if (_previousDiffPanY > 0)
            {
                withinPosYBoundary = true;
            }
            // Past the limit in the direction of travel, the move stops exactly at the edge.
            if ((currXOffset > _availablePanX && withinPosXBoundary != false) || ((0 - currXOffset) > _availablePanX && withinPosXBoundary == false))
            {
                if (withinPosXBoundary)
                {
                    // Continuing the example with a limit of 400: the delta becomes 400 - 300 =
                    // 100 and _panX becomes 200.
                    _previousDiffPanX = _availablePanX - (_panX * _zoomFactor);
                    _panX = (_availablePanX) / _zoomFactor;
                }
                else
                {
                    // Lower edge: the delta becomes whatever brings the offset to minus the limit.
                    _previousDiffPanX = (0 - _availablePanX) - (_panX * _zoomFactor);
                    _panX = 0 - ((_availablePanX) / _zoomFactor);
                }
                // The tentative value is brought back to the clamped pan, which SetDevicePosition
                // reads.
                _tempPanX = _panX;
            }
            else
            {
                // Inside the limits, the full delta is added in unzoomed units.
                _panX = (_panX + (_previousDiffPanX / _zoomFactor));
            }
            // Same clamping for the vertical axis.
            double currYOffset = _tempPanY * _zoomFactor;
            if ((currYOffset > _availablePanY && withinPosYBoundary != false) || ((0 - currYOffset) > _availablePanY && withinPosYBoundary == false))
            {
                if (withinPosYBoundary)
                {
                    _previousDiffPanY = _availablePanY - (_panY * _zoomFactor);
                    _panY = (_availablePanY) / _zoomFactor;
                }
                else
                {
                    _previousDiffPanY = (0 - _availablePanY) - (_panY * _zoomFactor);
                    _panY = 0 - ((_availablePanY) / _zoomFactor);
                }
                _tempPanY = _panY;
            }
            else
            {
                _panY = (_panY + (_previousDiffPanY / _zoomFactor));
            }

            // A move with no effect on either axis, as at an edge, skips every redraw below.
            if (_previousDiffPanX == 0 && _previousDiffPanY == 0)
            {
                return;
            }
            // Rulers restart from the shifted start point.
            _startPoint = PanPoint(_startPoint);
            Point startPoint = GetRulerStartPoint(_zoomFactor, _startPoint);
            DrawRulerGridLines(rcVertical, startPoint);
            DrawRulerGridLines(rcHorizontal, startPoint);

            // Device images are shifted individually, since they are outside the transformed
            // canvas.
            foreach (ImageLabel newDeviceImage in _deviceImageDictionary.Values)
            {
                PanImage(newDeviceImage);
            }
            // The scale centre moves against the translation, so later zooms pivot on the content
            // now in view.
            _scaleTransform.CenterX = _scaleTransform.CenterX - (_previousDiffPanX / _zoomFactor);
            _scaleTransform.CenterY = _scaleTransform.CenterY - (_previousDiffPanY / _zoomFactor);
            // The translation moves the canvas by the delta in unzoomed units, since the scale
            // enlarges it again.
            _translateTransform.X = _translateTransform.X + (_previousDiffPanX / _zoomFactor);
            _translateTransform.Y = _translateTransform.Y + (_previousDiffPanY / _zoomFactor);
            // The navigator frame moves the other way at one fifth of that distance.
            _translateTransformNavFrame.X = _translateTransformNavFrame.X - ((_previousDiffPanX / _zoomFactor) / _navigatorWindowSizeFactor);
            _translateTransformNavFrame.Y = _translateTransformNavFrame.Y - ((_previousDiffPanY / _zoomFactor) / _navigatorWindowSizeFactor);

            // The full pan state is saved in the session so Pan() can restore it.
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.IsPanApplied = true;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.PanX = _panX;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.PanY = _panY;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.ScaleTransformCenterX = _scaleTransform.CenterX;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.ScaleTransformCenterY = _scaleTransform.CenterY;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.TranslateTransformX = _translateTransform.X;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.TranslateTransformY = _translateTransform.Y;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.TranslateTransformNavFrameX = _translateTransformNavFrame.X;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.TranslateTransformNavFrameY = _translateTransformNavFrame.Y;
            SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.PanStartPoint = _startPoint;
        }

        /// <summary>
        /// Shows zoom slider bar.
        /// </summary>
        private void ShowZoomSliderBar()
        {
        }

        /// <summary>
        /// ZoomSliderControl Loaded event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains RoutedEventArgs.</param>
        private void ZoomSliderControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Set focus.
            (sender as Slider).Focus();
        }

        /// <summary>
        /// ZoomSliderControl Closed event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains EventArgs.</param>
        private void _zoomOverLay_Closed(object sender, EventArgs e)
        {
        }

 
        /// <summary>
        /// Hides the zoom slider bar.
        /// </summary>
        private void HideZoomSliderBar()
        {
        }

        /// <summary>
        /// ZoomSliderControl ValueChanged event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains RoutedPropertyChangedEventArgs.</param>
        private void ZoomSliderControl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Links are redrawn after the zoom because their ends come from device image
            // positions.
            Zoom(e.NewValue);
            RedrawLinks();
        }

        /// <summary>
        /// ZoomSliderControl KeyDown event.
        /// </summary>
        /// <param name="sender">Contains sender.</param>
        /// <param name="e">Contains KeyEventArgs.</param>
        private void ZoomSliderControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Escape closes the zoom slider.
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                HideZoomSliderBar();
            }
        }

        /// <summary>
        /// Zoom method.
        /// </summary>
        private void Zoom()
        {
            // Applies the zoom stored in the session; unlike Zoom(double) it runs even when the
            // value has not changed, does not update _preZoomFactor, and does not pull the pan
            // back inside the limits.
            _zoomFactor = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.Zoom;
            _startPoint = new Point(0, 0);
            // The start point restarts at (0,0) and is scaled by saved zoom over the current
            // _preZoomFactor.
            _startPoint = ZoomPoint(_zoomFactor, _preZoomFactor, _startPoint);

            Point startPoint = GetRulerStartPoint(_zoomFactor, _startPoint);
            float unitPixelValue = GetUnitPerPixel(_zoomFactor);
            DrawRulerWithGridLines(rcVertical, unitPixelValue, startPoint);
            DrawRulerWithGridLines(rcHorizontal, unitPixelValue, startPoint);

            foreach (ImageLabel newDeviceImage in _deviceImageDictionary.Values)
            {
                ZoomImage(_zoomFactor, _preZoomFactor, newDeviceImage);
            }
            ZoomCanvas();
            // Pan limits follow the restored zoom.
            _availablePanX = ((locationMap.ActualWidth / 2) * _zoomFactor) - (locationMap.ActualWidth / 2);
            _availablePanY = ((locationMap.ActualHeight / 2) * _zoomFactor) - (locationMap.ActualHeight / 2);
        }

        /// <summary>
        /// Pan method.
        /// </summary>
        private void Pan()
        {
           // Restores pan from the session: pan, tentative pan and last delta all take the saved
           // pan, and rulers and transforms are set back to saved values; device images are not
           // moved here.
           _panX = _tempPanX = _previousDiffPanX = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.PanX;
           _panY = _tempPanY = _previousDiffPanY = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.PanY;
           _startPoint = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.PanStartPoint;

           Point startPoint = GetRulerStartPoint(_zoomFactor, _startPoint);
           DrawRulerGridLines(rcVertical, startPoint);
           DrawRulerGridLines(rcHorizontal, startPoint);
           _scaleTransform.CenterX = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.ScaleTransformCenterX;
           _scaleTransform.CenterY = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.ScaleTransformCenterY;
           _translateTransform.X = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.TranslateTransformX;
           _translateTransform.Y = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.TranslateTransformY;
           _translateTransformNavFrame.X = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.TranslateTransformNavFrameX;
           _translateTransformNavFrame.Y = SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.TranslateTransformNavFrameY;
        }
        #endregion zoom and pan

        #region device drag and drop
        private void devicesGrid_DragStarted(object sender, MouseEventArgs e)
        {
            // A drag from the device list switches the map to AddNewDevice; the Image's Tag
            // carries the operating mode.
            OpMode = LocationMapMode.AddNewDevice;
            Image draggedImage = sender as Image;
            if (draggedImage != null)
            {
                _draggingOperatingMode = draggedImage.Tag as OperatingModeMetadataModel;
            }
        }

        private void _draggingImage_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the device tooltip on hover; while an add-drag image still carries a model id
            // in its Tag, the repository lookup finds no device and no tooltip is set, and from
            // DrawDeviceOnFloorPlan on the Tag holds the device key.
            ImageLabel deviceImage = sender as ImageLabel;
            if (deviceImage != null)
            {
                DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(deviceImage.Tag.ToString());
                if (deviceModel != null)
                {
                    SetDeviceToolTip(deviceImage, deviceModel);
                }
            }
        }

        private void locationMap_MouseMove(object sender, MouseEventArgs e)
        {
            // Idle moves return at once, which keeps hovering cheap.
            if (_opMode == LocationMapMode.Arrow)
            {
                return;
            }
            Point currentPosition = new Point(0d, 0d);
            // GetPosition can throw; the move is ignored then.
            try
            {
                currentPosition = e.GetPosition(locationMap);
            }
            catch
            {
                return;
            }
            switch (_opMode)
            {
                // The image follows the pointer by its centre, and the device coordinate is
                // updated on every move.
                case LocationMapMode.MoveDevice:
                    // Any drag marks the project as modified.
                    AppRepository.Instance.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED;
                    Point imageCenter = _draggingImage.GetImageCenter();
                    Canvas.SetLeft(_draggingImage, currentPosition.X - imageCenter.X);
                    Canvas.SetTop(_draggingImage, currentPosition.Y - imageCenter.Y);
                    // Position is read relative to the transformed canvas, so WPF removes zoom and
                    // pan; example: local (240, 80) at 8 px per unit gives (30, 10) units.
                    Point deviceCoordinate = GetDeviceCoordinate(e.GetPosition(locationMapImageCanvas));
                    DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(_draggingImage.Tag.ToString());
                    if (deviceModel == null)
                    {
                        return;
                    }
                    deviceModel.DeviceCoordinate = deviceCoordinate;
                    CalculateGPSCoordinate(deviceModel);
                    // Counts every move, even those held back by the throttle below.
                    _totalCommands++;
                    // While a command is running, only the latest coordinate is kept on the model
                    // and the pending flag is set.
                    if (_deviceChangeCommandInProgress)
                    {
                        _hasDeviceChangePendingRequest = true;
                        return;
                    }
                    // No command is running, so one is started now; the completion handler sends
                    // the next.
                    _commandSentCounter++;
                    _hasDeviceChangePendingRequest = false;
                    _deviceChangeCommandInProgress = true;
                    new BackgroundWorkerCommand
                    {
                        DoWork = BackgroundHelper.DevicePositionChanged,
                        Completed = DevicePositionChangedCommandCompleted
                    }.Execute(deviceModel);
                    break;
                // Pans by the distance since the last move, then remembers the pointer; links
                // follow the moved images.
                case LocationMapMode.PanMode:
                    Pan(currentPosition, _prevPosition);
                    _prevPosition = currentPosition;
                    RedrawLinks();
                    break;
                // The add-drag image is created on the first move over the map, from the dragged
                // operating mode's picture.
                case LocationMapMode.AddNewDevice:
                    if (_draggingImage == null)
                    {
                        if (_draggingOperatingMode == null)
                        {
                            return;
                        }
                        ModelMetadataModel modelMetadaDataModel = _draggingOperatingMode.Radio.DeviceModel;
                        _draggingImage = new ImageLabel();
                        _draggingImage.ImageSource = new BitmapImage(_draggingOperatingMode.OperatingModeImagePath);
                        // Until the drop, the Tag holds the model id; DrawDeviceOnFloorPlan
                        // replaces it with the device key.
                        _draggingImage.Tag = modelMetadaDataModel.ModelId;
                        _draggingImage.MouseEnter += new MouseEventHandler(_draggingImage_MouseEnter);
                        // Drawn above devices and links while dragging.
                        Panel.SetZIndex(_draggingImage, DRAGGED_DEVICE_ZINDEX);
                        locationMap.Children.Add(_draggingImage);
                    }
                    // The image is centred on the pointer.
                    Point draggedImageCenter = _draggingImage.GetImageCenter();
                    Canvas.SetLeft(_draggingImage, currentPosition.X - draggedImageCenter.X);
                    Canvas.SetTop(_draggingImage, currentPosition.Y - draggedImageCenter.Y);
                    break;
            }
        }

        private void DevicePositionChangedCommandCompleted(object sender, bool isSuccess)
        {
            // Ends the running position command; when a move came in meanwhile, exactly one more
            // command is sent, with null as its argument.
            _deviceChangeCommandInProgress = false;
            if (_hasDeviceChangePendingRequest)
            {
                _hasDeviceChangePendingRequest = false;
                _deviceChangeCommandInProgress = true;
                _commandSentCounter++;
                new BackgroundWorkerCommand
                {
                    DoWork = BackgroundHelper.DevicePositionChanged,
                    Completed = DevicePositionChangedCommandCompleted
                }.Execute(null);
            }
        }

        private void locationMap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The press position is kept for comparison and the stored one cleared.
            Point previousPosition = new Point(_prevPosition.X, _prevPosition.Y);
            _prevPosition.X = 0;
            _prevPosition.Y = 0;
            // A pan ends with the release.
            if (OpMode == LocationMapMode.PanMode)
            {
                OpMode = LocationMapMode.Arrow;
            }
            // Position relative to the transformed canvas, in unzoomed pixels, matching what the
            // press handler stored for a device press.
            Point currentPosition = e.GetPosition(locationMapImageCanvas);
            DeviceModel deviceModel = null;
            switch (_opMode)
            {
                case LocationMapMode.MoveDevice:
                    // Commits a move: the repository indexer fetches the dragged device and its
                    // tooltip, hidden during the drag, is restored.
                    deviceModel = AppRepository.Instance.DeviceDictionary[_draggingImage.Tag.ToString()];
                    SetDeviceToolTip(_draggingImage, deviceModel);
                    Point newLocation;
                    // A release where the press happened changes nothing, so a plain click does
                    // not mark the project modified.
                    if (currentPosition.X != previousPosition.X || currentPosition.Y != previousPosition.Y)
                    {
                        AppRepository.Instance.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED;
                        // A drop beyond the floor's width or height puts the device back where the
                        // move started.
                        if (!SetDeviceLocationValue(currentPosition, out newLocation))
                        {
                            newLocation = _prevPositionOfDevice;
                        }
                        if (deviceModel != null)
                        {
                            deviceModel.DeviceCoordinate = newLocation;
                            CalculateGPSCoordinate(deviceModel);
                            // The throttle is cleared and one final command is sent for the
                            // committed coordinate; the DeviceCoordinate change is handled by
                            // DeviceDictionary_ItemPropertyChanged, which repositions the image
                            // and its links.
                            _hasDeviceChangePendingRequest = false;
                            _deviceChangeCommandInProgress = false;
                            _commandSentCounter++;
                            new BackgroundWorkerCommand
                            {
                                DoWork = BackgroundHelper.DevicePositionChanged,
                                Completed = DevicePositionChangedCommandCompleted
                            }.Execute(deviceModel);
                            // Counters start again from zero for the next drag.
                            _commandSentCounter = _totalCommands = 0;
                        }
                    }
                    // Clears the drag references; the image stays on the map.
                    ResetDraggingImage();
                    OpMode = LocationMapMode.Arrow;
                    break;
                case LocationMapMode.AddNewDevice:
                    // Completes a drop from the device list; a drop outside the floor removes the
                    // drag image.
                    OpMode = LocationMapMode.Arrow;
                    if (!SetDeviceLocationValue(currentPosition, out addDeviceCordinates))
                    {
                        locationMap.Children.Remove(_draggingImage);
                        ResetDraggingImage();
                        return;
                    }
                    // The user is asked for network settings when the mode has access point
                    // models, or bridge models with no bridge to join for the default protocol.
                    List<RadioMetadataModel> accessPointModels = CommonHelper.GetAccessPointModels(_draggingOperatingMode);
                    List<RadioMetadataModel> bridgeModels = CommonHelper.GetBridgeModels(_draggingOperatingMode);
                    List<RadioMetadataModel> selectableModels = new List<RadioMetadataModel>();
                    if (accessPointModels.Count > 0)
                    {
                        selectableModels.AddRange(accessPointModels);
                    }
                    if (bridgeModels.Count > 0 && CommonHelper.GetPossibleBridges(_draggingOperatingMode, _draggingOperatingMode.Radio.DefaultProtocol).Count == 0)
                    {
                        selectableModels.AddRange(bridgeModels);
                    }
                    // With a choice to make, the AddDevice dialog opens and this handler returns;
                    // AddDeviceChildWindow_Closed finishes the add at addDeviceCordinates.
                    if (selectableModels.Count > 0)
                    {
                        AddDevice addDevice = new AddDevice(selectableModels, false);
                        AddDeviceViewModel addDeviceViewModel = new AddDeviceViewModel(selectableModels, false);
                        addDevice.SetDataContext(addDeviceViewModel);
                        (System.Windows.Application.Current.MainWindow as MainWindow).AddDeviceChildWindow.Content = addDevice;
                        (System.Windows.Application.Current.MainWindow as MainWindow).AddDeviceChildWindow.Show();
                        return;
                    }
                    // With nothing to choose, the device is added at once without network ids.
                    AddDraggedDevice(addDeviceCordinates, null);
                    break;
            }
        }

        private void AddDeviceChildWindow_Closed(object sender, EventArgs e)
        {
            // The dialog's content carries the view model holding the user's choice.
            AddDeviceViewModel addDeviceViewModel = ((sender as ChildWindow).Content as UserControl).DataContext as AddDeviceViewModel;
            // Dialogs opened for GPS placement are ignored here; that flow adds its device through
            // devicesGrid_OnAddDeviceByGPS.
            if (!addDeviceViewModel.IsAddDeviceByGps)
            {
                // An assigned dialog adds the device at the stored drop point with its network
                // ids.
                if (addDeviceViewModel.IsAssigned)
                {
                    AddDraggedDevice(addDeviceCordinates, addDeviceViewModel.NetworkIds);
                    return;
                }
                // A cancelled dialog removes the drag image and clears the drag.
                locationMap.Children.Remove(_draggingImage);
                ResetDraggingImage();
            }
        }

        /// <summary>
        /// Adds the dragged device to the floor plan.
        /// </summary>
        /// <param name="mapDeviceCoordinates">Floor plan coordinate of the device.</param>
        /// <param name="networkIds">Assigned network ids per radio.</param>
        private void AddDraggedDevice(Point mapDeviceCoordinates, Dictionary<RadioMetadataModel, string> networkIds = null)
        {
            // Same creation steps as the GPS flow, plus alignment of data rates in the network,
            // GPS derived from the drop point, and reuse of the drag image as the device image.
            ModelMetadataModel modelMetadaDataModel = _draggingOperatingMode.Radio.DeviceModel;
            DeviceModel deviceModel = new DeviceModel(_draggingOperatingMode, GetDeviceId(modelMetadaDataModel.ModelId));
            CommonHelper.SetIncludedAntenna(deviceModel);
            // Given network ids go to the new device's radios; existing radios without a network
            // then join an access point whose network id is one of those, when a connection is
            // possible.
            if (networkIds != null)
            {
                string radioKey;
                RadioModel radio;
                foreach (KeyValuePair<RadioMetadataModel, string> kvp in networkIds)
                {
                    radioKey = CommonHelper.GetRadioKey(deviceModel, kvp.Key.RadioId);
                    radio = AppRepository.Instance.RadioDictionary[radioKey];
                    radio.NetworkId = kvp.Value;
                }

                RadioModel accessPointRadio;
                foreach (RadioModel existingRadio in AppRepository.Instance.RadioDictionary.Values)
                {
                    if (String.IsNullOrEmpty(existingRadio.NetworkId))
                    {
                        accessPointRadio = CommonHelper.GetRadioToJoin(existingRadio);
                        if (accessPointRadio != null && networkIds.ContainsValue(accessPointRadio.NetworkId) && CommonHelper.IsConnectionPossible(accessPointRadio))
                        {
                            existingRadio.NetworkId = accessPointRadio.NetworkId;
                        }
                    }
                }
            }

            string radioKeyName;
            RadioModel singleRadio;
            // Non-access-point radios without a network join the radio CommonHelper picks, or the
            // user is shown the network's size limit.
            foreach (KeyValuePair<int, RadioMetadataModel> kvp in deviceModel.DeviceMetadata.Radios)
            {
                radioKeyName = CommonHelper.GetRadioKey(deviceModel, kvp.Value.RadioId);
                RadioModel radioModel = AppRepository.Instance.RadioDictionary[radioKeyName];
                if (!CommonHelper.IsAccessPoint(radioModel.CurrentOperatingMode) && String.IsNullOrEmpty(radioModel.NetworkId))
                {
                    singleRadio = CommonHelper.GetRadioToJoin(radioModel);
                    if (singleRadio != null)
                    {
                        if (CommonHelper.IsConnectionPossible(singleRadio))
                        {
                            radioModel.NetworkId = singleRadio.NetworkId;
                        }
                        else
                        {
                            CommonHelper.ShowMessage(String.Format(AppResource.LocationMapViewDeviceMaxNetworkSizeLimitReachedMeassage, singleRadio.NetworkId, singleRadio.Device.DeviceMetadata.MaxNetworkSize));
                        }

                        // Align the data rate of all radios in the network to the access point's data rate
                        List<RadioModel> accessPointRadios = AppRepository.Instance.RadioDictionary.Values.Where(r =>
                            (r.CurrentOperatingMode.Mode == "AP_ADHOC" || r.CurrentOperatingMode.Mode == "AP_INFRA" || r.CurrentOperatingMode.Mode == "AP_PTP")
                            && r.NetworkId == radioModel.NetworkId).ToList();
                        // Only when exactly one access point radio (modes AP_ADHOC, AP_INFRA or
                        // AP_PTP) is in the radio's network, every network radio whose data rate
                        // differs takes the matching entry from its default protocol's supported
                        // list; with no match it is left unchanged, and with several matches the
                        // last one stays.
                        if (accessPointRadios.Count == 1)
                        {
                            List<RadioModel> networkRadios = AppRepository.Instance.RadioDictionary.Values.Where(r => r.NetworkId == accessPointRadios[0].NetworkId).ToList();
                            foreach (RadioModel networkRadio in networkRadios)
                            {
                                if (networkRadio.ReceiverSensitivity.DataRate != accessPointRadios[0].ReceiverSensitivity.DataRate)
                                {
                                    foreach (ReceiverSensitivityModel receiverSensitivity in networkRadio.RadioMetadata.DefaultProtocol.ReceiverSensitivitySupported)
                                    {
                                        if (receiverSensitivity.DataRate == accessPointRadios[0].ReceiverSensitivity.DataRate)
                                        {
                                            networkRadio.ReceiverSensitivity = receiverSensitivity;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Suffix search as in the GPS flow: the first ShortName-N not used in any case,
            // starting after the stored suffix.
            int deviceId;
            _deviceNameSuffixDictionary.TryGetValue(modelMetadaDataModel.ModelId, out deviceId);
            DeviceModel foundDevice = null;
            string newDeviceName;
            do
            {
                deviceId++;
                newDeviceName = deviceModel.DeviceMetadata.ShortName + "-" + deviceId;

                string deviceNameUpper = newDeviceName.ToUpper();
                foundDevice = AppRepository.Instance.DeviceDictionary.Values.SingleOrDefault(d => d.DeviceName.ToUpper() == deviceNameUpper);
            } while (foundDevice != null);
            _deviceNameSuffixDictionary[modelMetadaDataModel.ModelId] = deviceId;
            deviceModel.DeviceName = newDeviceName;
            deviceModel.DeviceCoordinate = mapDeviceCoordinates;
            // GPS comes from the drop coordinate when the floor plan uses GPS.
            CalculateGPSCoordinate(deviceModel);
            AppRepository.Instance.DeviceDictionary.Add(deviceModel.DeviceKey, deviceModel);
            // The drag image becomes the device image and gets the device key as its Tag.
            DrawDeviceOnFloorPlan(deviceModel, _draggingImage);
            ResetDraggingImage();
            AppRepository.Instance.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED;
        }

        private void locationMap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Routed events bubble from the device image to the map, so a press on a device has
            // already set MoveDevice when this runs.
            _prevPosition = e.GetPosition(locationMapImageCanvas);
            if (OpMode != LocationMapMode.MoveDevice && OpMode != LocationMapMode.AddNewDevice)
            {
                // A press starts a pan only when zoom leaves room to pan, that is a limit of 0.05
                // px or more after rounding; otherwise the map stays idle.
                if ((Math.Round(_availablePanX, 1) != 0) || (Math.Round(_availablePanY, 1) != 0))
                {
                    OpMode = LocationMapMode.PanMode;
                    // Pan deltas are taken in untransformed map pixels, so the position is read
                    // again relative to locationMap.
                    _prevPosition = e.GetPosition(locationMap);
                    return;
                }
                OpMode = LocationMapMode.Arrow;
            }
        }

        private void newDevice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue((sender as ImageLabel).Tag.ToString());
            if (deviceModel != null)
            {
                // Starts a move of this device: its coordinate is saved for rollback, its tooltip
                // is hidden while dragging, and it is raised above the other images.
                _draggingImage = sender as ImageLabel;
                OpMode = LocationMapMode.MoveDevice;
                _prevPositionOfDevice = deviceModel.DeviceCoordinate;
                ToolTipService.SetToolTip(_draggingImage, null);
                Panel.SetZIndex(_draggingImage, DRAGGED_DEVICE_ZINDEX);
            }
        }

        private void ResetDraggingImage()
        {
            // Only the references are cleared; callers that need the image gone remove it from the
            // canvas themselves.
            if (_draggingImage != null)
            {
                _draggingImage = null;
            }
            _draggingOperatingMode = null;
        }

        private void newDeviceImage_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void newDeviceImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void newDeviceImage_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void newDeviceImage_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void newDeviceImage_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void newDeviceImage_ControlLoaded(object sender, RoutedEventArgs e)
        {
            // Runs once the image has loaded, since positioning needs its measured centre and
            // SetDevicePosition does nothing while that centre is zero.
            ImageLabel deviceImage = (ImageLabel)sender;
            if (deviceImage == null)
            {
                return;
            }
            // The Tag holds the device key set by DrawDeviceOnFloorPlan.
            DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary[deviceImage.Tag.ToString()];
            if (deviceModel == null)
            {
                return;
            }
            SetDevicePosition(deviceImage, deviceModel);
            // Reports the placed device's position in the background.
            new BackgroundWorkerCommand
            {
                DoWork = BackgroundHelper.DevicePositionChanged,
                Completed = DevicePositionChangedCommandCompleted
            }.Execute(deviceModel);
            try
            {
                // Links of this device are redrawn with the link dictionary locked; the finally
                // block releases the lock even if a redraw throws.
                AppRepository.Instance.LinkDictionary.Lock();
                List<NetworkLinkModel> availableLinks =
                   AppRepository.Instance.LinkDictionary.Values.Where(n => (n.Radio1.Device == deviceModel || n.Radio2.Device == deviceModel)).ToList();
                availableLinks.ForEach(n => RedrawDeviceLinks(n));
            }
            finally
            {
                AppRepository.Instance.LinkDictionary.ReleaseLock();
            }
        }

        private void locationMap_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void newDeviceImage_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a right press on the image part, not the tag text, selects the device for the
            // context menu.
            if (e.OriginalSource.GetType() == typeof(Image))
            {
                _rightClickDeviceId = Convert.ToString(((ImageLabel)sender).Tag);
                RefreshDeviceContextMenu();
            }
        }

        private void lineLink_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Right presses on link lines never allow the context menu.
            _displayContextMenu = false;
        }
        #endregion device drag and drop

        #region device context menu event handler
        private void DeviceDictionary_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // A repository Reset removes every device image and restarts id and name
                // numbering.
                case NotifyCollectionChangedAction.Reset:
                    foreach (ImageLabel deviceImage in _deviceImageDictionary.Values)
                    {
                        locationMap.Children.Remove(deviceImage);
                    }
                    _deviceImageDictionary.Clear();
                    _deviceIdDictionary.Clear();
                    _deviceNameSuffixDictionary.Clear();
                    break;
                case NotifyCollectionChangedAction.Add:
                    // Draws each added device; the items are key/value pairs of the repository.
                    if (e.NewItems == null)
                    {
                        return;
                    }
                    if (e.NewItems.Count == 0)
                    {
                        return;
                    }
                    foreach (object newItem in e.NewItems)
                    {
                        KeyValuePair<string, DeviceModel> kvp = (KeyValuePair<string, DeviceModel>)newItem;
                        DeviceModel addedDevice = kvp.Value;
                        // break leaves the loop, so a null device or an already drawn key also
                        // stops the remaining items of the same batch.
                        if (addedDevice == null)
                        {
                            break;
                        }
                        if (_deviceImageDictionary.ContainsKey(addedDevice.DeviceKey))
                        {
                            break;
                        }
                        int deviceId;
                        // The per-model counters are raised to the highest id seen, so a loaded
                        // device with id 7 makes GetDeviceId return 8 for the next one.
                        if (_deviceIdDictionary.TryGetValue(addedDevice.DeviceMetadata.ModelId, out deviceId))
                        {
                            if (addedDevice.DeviceId > deviceId)
                            {
                                _deviceIdDictionary[addedDevice.DeviceMetadata.ModelId] = addedDevice.DeviceId;
                                _deviceNameSuffixDictionary[addedDevice.DeviceMetadata.ModelId] = addedDevice.DeviceId;
                            }
                        }
                        else
                        {
                            _deviceIdDictionary[addedDevice.DeviceMetadata.ModelId] = addedDevice.DeviceId;
                            _deviceNameSuffixDictionary[addedDevice.DeviceMetadata.ModelId] = addedDevice.DeviceId;
                        }
                        // Devices added here get a new hidden image, revealed once positioned.
                        DrawDeviceOnFloorPlan(addedDevice);
                    }
                    break;
                // Removals need no work here; RemoveDeviceFromMap takes the image off before the
                // repository entry is removed.
                case NotifyCollectionChangedAction.Remove:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
            }
        }

        /// <summary>
        /// CurrentFloorPlanModel PropertyChanged event handler to manage Dimension changed and
        /// floor plan background changed to update the gird and border background.
        /// </summary>
        /// <param name="sender">contains the object.</param>
        /// <param name="e">contains the PropertyChangedEventArgs</param>
        private void CurrentFloorPlanModel_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Font colour changes recolour every tag; background changes recolour map and
                // navigator.
                case "FontColor":
                    ApplyDeviceTagFontColor();
                    break;
                case "BackgroundColor":
                    ApplyFloorPlanBackgroundColor();
                    break;
                case "UseFloorPlanImage":
                case "FloorPlanImage":
                case "DimensionX":
                case "DimensionY":
                    // A floor size change resets the saved and current zoom and pan and builds new
                    // transforms before the reload.
                    if ((e.PropertyName == "DimensionX") || e.PropertyName == "DimensionY")
                    {
                        SessionConfigModel.Instance.CurrentZoomAndPanPreferenceModel.ResetZoomAndPan();
                        ResetZoom();
                        InitPanAndZoom();
                    }
                    // All four properties reload the image, sizes and rulers.
                    ReloadLocation();
                    // After a size change the scale differs, so every device and link is placed
                    // again.
                    if ((e.PropertyName == "DimensionX") || e.PropertyName == "DimensionY")
                    {
                        foreach (ImageLabel newDeviceImage in _deviceImageDictionary.Values)
                        {
                            SetDevicePosition(newDeviceImage);
                        }
                        RedrawLinks();
                    }
                    break;
                // Unit name changes only update the ruler's unit label.
                case "UnitName":
                    SetRulerUnitValue();
                    break;
            }
        }

        /// <summary>
        /// Project info property change event handler to update the
        /// file name text block.
        /// </summary>
        /// <param name="sender">Contains the object.</param>
        /// <param name="e">Contains the PropertyChangedEventArgs.</param>
        private void ProjectInfo_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (EventFileNameTextChanged != null)
            {
                // Passes the new file name, or the untitled text when the name is null.
                if (e.PropertyName == "FileName")
                {
                    var projectInfoModel = sender as ProjectInfoModel;
                    if (projectInfoModel.FileName != null)
                    {
                        EventFileNameTextChanged(projectInfoModel.FileName);
                    }
                    else
                    {
                        EventFileNameTextChanged(AppResource.CurrentProjectFileNameUntitled);
                    }
                }
            }
        }

        private void LinkDictionary_ItemPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            NetworkLinkModel networkLinkModel = sender as NetworkLinkModel;

            // Refreshes a link's colour and tooltip when its quality, signal values or device
            // names change.
            if (networkLinkModel == null)
            {
                return;
            }

            Line lineLink;
            _linkLineDictionary.TryGetValue(networkLinkModel.LinkKey1, out lineLink);
            if (lineLink == null)
            {
                return;
            }
            List<DeviceModel> devices;
            switch (e.PropertyName)
            {
                case "LinkQuality":
                case "RssiAtDevice1":
                case "RssiAtDevice2":
                case "DeviceName1":
                case "DeviceName2":
                    devices = new List<DeviceModel>();

                    devices.Add(networkLinkModel.Radio1.Device);
                    devices.Add(networkLinkModel.Radio2.Device);

                    // A link shows its quality colour when both ends have an antenna or when it is
                    // NoLink; otherwise it is drawn grey as NoAccessories.
                    if (HaveAccessories(devices) || networkLinkModel.LinkQuality == LinkQuality.NoLink)
                    {
                        SetLinkColor(lineLink, networkLinkModel.LinkQuality);
                    }
                    else
                    {
                        SetLinkColor(lineLink, LinkQuality.NoAccessories);
                    }
                    SetLinkToolTip(lineLink, networkLinkModel);
                    break;
            }
        }

        /// <summary>
        /// Tells whether every device has an antenna, included or fitted, on its primary radio.
        /// </summary>
        /// <param name="deviceModels"></param>
        /// <returns></returns>
        private bool HaveAccessories(List<DeviceModel> deviceModels)
        {
            // True unless some device's primary radio has neither an included antenna nor a fitted
            // one; an empty list gives true.
            bool haveAccessories = true;
            foreach (DeviceModel device in deviceModels)
            {
                if (!device.PrimaryRadio.RadioMetadata.HasAntennaIncluded && device.PrimaryRadio.Antenna == null)
                {
                    haveAccessories = false;
                }
            }
            return haveAccessories;
        }

        private void LinkDictionary_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // Reset removes every link line from the map and from the lookup.
                case NotifyCollectionChangedAction.Reset:
                    foreach (Line lineLink in _linkLineDictionary.Values)
                    {
                        locationMap.Children.Remove(lineLink);
                    }
                    _linkLineDictionary.Clear();
                    break;
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems == null)
                    {
                        return;
                    }
                    if (e.NewItems.Count == 0)
                    {
                        return;
                    }
                    // Each added link gets one line; a null link stops the loop and the rest of
                    // the batch.
                    foreach (Object newItem in e.NewItems)
                    {
                        KeyValuePair<string, NetworkLinkModel> kvp = (KeyValuePair<string, NetworkLinkModel>)newItem;
                        NetworkLinkModel addedLink = kvp.Value;
                        if (addedLink == null)
                        {
                            break;
                        }
                        DrawLinkOnFloorPlan(addedLink);
                    }
                    break;
                // Removed links are found by the repository key of each removed pair.
                case NotifyCollectionChangedAction.Remove:
                    foreach (Object oldItem in e.OldItems)
                    {
                        KeyValuePair<string, NetworkLinkModel> kvp = (KeyValuePair<string, NetworkLinkModel>)oldItem;
                        RemoveLinkFromFloorPlan(kvp.Key);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
            }
        }

        void DeviceDictionary_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Updates the device's image when its name or coordinate changes; devices without an
            // image are skipped.
            DeviceModel deviceModel = sender as DeviceModel;
            ImageLabel deviceImage;
            _deviceImageDictionary.TryGetValue(deviceModel.DeviceKey, out deviceImage);
            if (deviceImage == null)
            {
                return;
            }
            switch (e.PropertyName)
            {
                // A new name only changes the tag text.
                case "DeviceName":
                    SetData(deviceImage, deviceModel);
                    break;
                // A coordinate change updates the tag text, which can show coordinates, then
                // position and tooltip.
                case "DeviceCoordinate":
                    SetData(deviceImage, deviceModel);
                    SetDevicePosition(deviceImage, deviceModel);
                    SetDeviceToolTip(deviceImage, deviceModel);
                    // Both ends of each link touching this device are moved.
                    List<NetworkLinkModel> availableLinks =
                       AppRepository.Instance.LinkDictionary.Values.Where(n => (n.Radio1.Device == deviceModel || n.Radio2.Device == deviceModel)).ToList();
                    availableLinks.ForEach(n => RedrawDeviceLinks(n));
                    break;
            }
        }

        private void RemoveLinkFromFloorPlan(string linkUniqueKey)
        {
            Line lineLink;
            // Removes the line from the map and the lookup and detaches its right-click handler.
            _linkLineDictionary.TryGetValue(linkUniqueKey, out lineLink);
            if (lineLink == null)
            {
                return;
            }
            locationMap.Children.Remove(lineLink);
            lineLink.MouseRightButtonDown -= new MouseButtonEventHandler(lineLink_MouseRightButtonDown);
            _linkLineDictionary.Remove(linkUniqueKey);
        }

        private void DrawLinkOnFloorPlan(NetworkLinkModel networkLinkModel)
        {
            try
            {
                Line lineLink;
                // Creates one line per link key, in the link layer with a width of 4; an existing
                // line is left as it is, and errors are logged.
                _linkLineDictionary.TryGetValue(networkLinkModel.LinkKey1, out lineLink);
                if (lineLink == null)
                {
                    lineLink = new Line();
                    lineLink.StrokeThickness = 4;
                    locationMap.Children.Add(lineLink);
                    // Right presses suppress the context menu, and left releases go to the click
                    // manager for double-click details.
                    lineLink.MouseRightButtonDown += new MouseButtonEventHandler(lineLink_MouseRightButtonDown);
                    lineLink.MouseLeftButtonUp += _linkClickManager.HandleClick;
                    lineLink.Tag = networkLinkModel;
                    _linkLineDictionary.Add(networkLinkModel.LinkKey1, lineLink);
                    Panel.SetZIndex(lineLink, 0);
                    // Starts hidden; SetLinkColor below decides whether it shows.
                    lineLink.Visibility = Visibility.Collapsed;
                    SetLinkPosition(lineLink, networkLinkModel);

                    List<DeviceModel> devices = new List<DeviceModel>();

                    devices.Add(networkLinkModel.Radio1.Device);
                    devices.Add(networkLinkModel.Radio2.Device);

                    if (HaveAccessories(devices) || networkLinkModel.LinkQuality == LinkQuality.NoLink)
                    {
                        SetLinkColor(lineLink, networkLinkModel.LinkQuality);
                    }
                    else
                    {
                        SetLinkColor(lineLink, LinkQuality.NoAccessories);
                    }

                    SetLinkToolTip(lineLink, networkLinkModel);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.AddLog(Severity.ERROR, LocationMap.NameSpace, LocationMap.ClassName, "DrawLinkOnFloorPlan", "", ex);
            }
        }

        private void Instance_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "FloorPlanStatus":
                    // Status changes after the application starts closing are ignored.
                    if (isAppClosed)
                    {
                        return;
                    }
                    switch (AppRepository.Instance.FloorPlanStatus)
                    {
                        // A blank plan hides every project window, disables save and clears the
                        // file name.
                        case ConsoleConstants.FLOOR_PLAN_STATUS_BLANK:
                            _isProjectPreviousStateSucceed = false;
                            EnableDisableSaveButton(false);
                            EnableDisableProjectView(false);
                            AppRepository.Instance.ProjectInfo.FileName = string.Empty;
                            break;
                        // An opened file shows the project windows with save disabled until the
                        // next change.
                        case ConsoleConstants.FLOOR_PLAN_STATUS_OPEN:
                            SaveWindowState();
                            _isProjectPreviousStateSucceed = true;
                            EnableDisableSaveButton(false);
                            EnableDisableProjectView(true);
                            _hasFileName = true;
                            break;
                        // A new plan is saveable at once and is named untitled until saved.
                        case ConsoleConstants.FLOOR_PLAN_STATUS_NEW:
                            SaveWindowState();
                            _isProjectPreviousStateSucceed = true;
                            EnableDisableSaveButton(true);
                            EnableDisableProjectView(true);
                            _hasFileName = false;
                            AppRepository.Instance.ProjectInfo.FileName = AppResource.CurrentProjectFileNameUntitled;
                            break;
                        // Any change enables saving.
                        case ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED:
                            EnableDisableSaveButton(true);
                            break;
                        // After saving, save is disabled and the project counts as named.
                        case ConsoleConstants.FLOOR_PLAN_STATUS_SAVED:
                            EnableDisableSaveButton(false);
                            _hasFileName = true;
                            break;
                    }
                    break;
                // The device list title shows the product line's name and image, taken from the
                // loaded bundle when it has been read and from embedded resources otherwise.
                case "SelectedProductLine":
                    if (AppRepository.Instance.SelectedProductLine != null)
                    {
                        DeviceListChildWindow.TitleTextSource = AppRepository.Instance.SelectedProductLine.Name.ToString();
                        if (MetadataRepository.Instance.DBBundle.IsBundleRead)
                        {
                            DeviceListChildWindow.TitleImageSource = MetadataRepository.Instance.ImageDataDictionary.TryGetValue(AppRepository.Instance.SelectedProductLine.ImageFileName);
                        }
                        else
                        {
                            DeviceListChildWindow.TitleImageSource = ResourceManager.GetImageFromResource(AppRepository.Instance.SelectedProductLine.ImageFileName, false);
                        }
                    }
                    else
                    {
                        // With no product line selected, the title falls back to the generic
                        // devices text and an empty image.
                        DeviceListChildWindow.TitleTextSource = AppResource.LocationMapViewDevicesWindow;
                        DeviceListChildWindow.TitleImageSource = new BitmapImage();
                    }
                    break;
            }
        }

        public void SaveWindowState()
        {
        }

        public void EnableDisableSaveButton(Boolean isEnabled)
        {
        }

        public void EnableDisableProjectView(Boolean isShow)
        {
            // Showing restores windows from the session; hiding closes all four floating windows
            // and resets their tooltips and menu texts.
            if (isShow)
            {
                EnableDisableToolBarButtonForProjectView(true);
                RestoreWindowLocations();
            }
            else
            {
                DeviceListChildWindow.Close();
                GridSettingsChildWindow.Close();
                DeviceTagChildWindow.Close();
                PreviewWindow.Close();
                HideGridWindowSetting();
                HideDeviceListWindowSetting();
                HideNavigatorWindowSetting();
                HideDeviceTagWindowSetting();
                EnableDisableToolBarButtonForProjectView(false);
            }
        }

        private void EnableDisableToolBarButtonForProjectView(Boolean isEnable)
        {
        }

        private void RadioDictionary_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RadioModel radioModel = sender as RadioModel;
            ImageLabel deviceImage;
            // Updates the image of the radio's device; devices without an image are skipped.
            _deviceImageDictionary.TryGetValue(radioModel.Device.DeviceKey, out deviceImage);
            if (deviceImage == null)
            {
                return;
            }
            switch (e.PropertyName)
            {
                case "CurrentOperatingMode":
                    // The picture always comes from the primary radio's mode, even when another
                    // radio of the device changed.
                    deviceImage.ImageSource = new BitmapImage(radioModel.Device.PrimaryRadio.CurrentOperatingMode.OperatingModeImagePath);
                    SetData(deviceImage, radioModel.Device);
                    break;
                case "NetworkId":
                    // Network ids can appear in the tag text, so it is rebuilt.
                    SetData(deviceImage, radioModel.Device);
                    break;
            }
        }

        #region floor plan events
        public Boolean IsSaveRequired()
        {
            // New and modified plans count as unsaved; blank, opened and saved ones do not.
            if (AppRepository.Instance.FloorPlanStatus == ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED || AppRepository.Instance.FloorPlanStatus == ConsoleConstants.FLOOR_PLAN_STATUS_NEW)
            {
                return true;
            }
            return false;
        }

        public Boolean SaveProject(Action function = null)
        {
            if (AppRepository.Instance.FloorPlanStatus == ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED || AppRepository.Instance.FloorPlanStatus == ConsoleConstants.FLOOR_PLAN_STATUS_NEW)
            {
                // Saves unsaved work: with no file path yet the Save As dialog is used, otherwise
                // the plan is written to its path.
                if (AppRepository.Instance.ProjectInfo.FilePath == null)
                {
                    if (SaveNewProject(function))
                    {
                        return true;
                    }
                }
                else
                {
                    // On success the status becomes saved and the follow-up action is queued on
                    // the dispatcher, so it runs after this call returns.
                    Byte resultStatus = SaveProjectHelper.SaveFloorPlan(AppRepository.Instance.ProjectInfo.FilePath, this);
                    if (resultStatus == SaveProjectHelper.SUCCESS)
                    {
                        AppRepository.Instance.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_SAVED;
                        if (function != null)
                        {
                            Dispatcher.BeginInvoke(function);
                        }
                        return true;
                    }
                    else
                    {
                        CommonHelper.ShowMessage(AppResource.FileSaveProjectSaveErrorMessage);
                    }

                }
            }
            else
            {
                // With nothing to save, the follow-up action still runs but the method returns
                // false.
                if (function != null)
                {
                    Dispatcher.BeginInvoke(function);
                }
            }
            return false;
        }

        /// <summary>
        /// Asks for a file name and saves the project to it.
        /// </summary>
        /// <param name="function">Contains the action to run after saving.</param>
        /// <returns>Returns true if the project was saved to the chosen file.</returns>
        public Boolean SaveNewProject(Action function = null)
        {
            // Asks for a target file, defaulting to .pln in the data folder, then saves through
            // ApplySave.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = AppResource.FileSaveTitle;
            saveFileDialog.Filter = AppResource.ProjectOpenFileDialogFilter;
            saveFileDialog.DefaultExt = ".pln";
            saveFileDialog.InitialDirectory = AppRepository.Instance.DataFolderPath;
            saveFileDialog.AddExtension = true;

            // Display file save dialog window
            bool? dialogResult = saveFileDialog.ShowDialog();
            // GetValueOrDefault is true only for a true result; the follow-up action is queued
            // only after a successful save.
            if (dialogResult.GetValueOrDefault() && dialogResult.HasValue && ApplySave(saveFileDialog))
            {
                if (function != null)
                {
                    Dispatcher.BeginInvoke(function);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Open method.
        /// </summary>
        public void OpenProject()
        {
            // Clears the image path before opening, and notifies the main window whatever the
            // result.
            AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImagePath = "";
            this.OpenProjectWithReturnStatus();
            (System.Windows.Application.Current.MainWindow as MainWindow).ProjectOpened();
        }

        /// <summary>
        /// Reset method.
        /// </summary>
        public void ResetMap()
        {
            // Resets opacity to 1 and zoom to 1; when the zoom is already 1, Zoom does nothing.
            this.FloorPlanOpacity = 1d;
            Zoom(1.0d);
        }

        /// <summary>
        /// Open the OpenFileDialog window to select the NetworkPlan file from the client location.
        /// </summary>
        /// <returns>
        /// Returns true if the project was opened.
        /// </returns>
        public Boolean OpenProjectWithReturnStatus()
        {
            // The stream is opened only after the dialog returns and is closed in the finally
            // block on every path.
            FileStream storageFileStream = null;
            // Create OpenFileDialog box
            OpenFileDialog dlg = new OpenFileDialog();

            // Set filter for file extension and default file extension
            dlg.Filter = AppResource.ProjectOpenFileDialogFilter;
            bool? dialogResult = dlg.ShowDialog();
            try
            {
                if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
                {
                    // The part from the last dot must equal ".pln" in any case; a name without a
                    // dot makes Substring throw, which the catch below reports as an unknown
                    // error.
                    if (!string.Equals(dlg.FileName.Substring(dlg.FileName.ToString().LastIndexOf('.')), ".pln", StringComparison.CurrentCultureIgnoreCase))
                    {
                        CommonHelper.ShowMessage(AppResource.OpenProjectFileInvalidFileErrorMessage);
                        return false;
                    }
                    storageFileStream = (FileStream)dlg.OpenFile();
                    String errorMessage = null;
                    // The helper reads and checks the file and fills errorMessage for some
                    // results.
                    Byte resultStatus = OpenProjectHelper.ValidateAndOpenNetworkPlan(this, storageFileStream, ref errorMessage);
                    switch (resultStatus)
                    {
                        case OpenProjectHelper.FILE_OPEN_SUCCESS:
                        case OpenProjectHelper.FILE_OPEN_SUCCESS_WITH_UNSUPPORTED_ITEMS:
                            // Success, with or without unsupported items, stores the path and
                            // marks the plan open; unsupported items are then listed to the user.
                            AppRepository.Instance.ProjectInfo.SetPath(dlg);
                            AppRepository.Instance.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_OPEN;
                            if ((resultStatus == OpenProjectHelper.FILE_OPEN_SUCCESS_WITH_UNSUPPORTED_ITEMS))
                            {
                                CommonHelper.ShowMessage(errorMessage);
                            }
                            return true;
                        // Each failure code shows its own message and the method returns false.
                        case OpenProjectHelper.REGION_CODE_NOT_SUPPORTED:
                            CommonHelper.ShowMessage(AppResource.OpenProjectRegionNotSupportedErrorMessage);
                            break;
                        case OpenProjectHelper.PRODUCT_LINE_NOT_SUPPORTED:
                            CommonHelper.ShowMessage(AppResource.OpenProjectProductLineNotSupportedErrorMessage);
                            break;
                        case OpenProjectHelper.HIGHER_VERSION_NOT_SUPPORTED:
                            CommonHelper.ShowMessage(String.Format(AppResource.OpenProjectFileHigherVersionNotSupportedErrorMessage, errorMessage));
                            break;
                        case OpenProjectHelper.MINIUM_VERSION_NOT_SUPPORTED:
                            CommonHelper.ShowMessage(String.Format(AppResource.OpenProjectFileMinVersionNotSupportedErrorMessage, errorMessage));
                            break;
                        case OpenProjectHelper.FILE_CORRUPT:
                            CommonHelper.ShowMessage(AppResource.OpenProjectFileCorruptErrorMessage);
                            break;
                        case OpenProjectHelper.INVALID_FILE:
                            CommonHelper.ShowMessage(AppResource.OpenProjectFileInvalidFileErrorMessage);
                            break;
                        // Codes not listed here get the generic unknown-error message.
                        default:
                            CommonHelper.ShowMessage(AppResource.OpenProjectFileUnkownErrorMessage);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while checking or opening shows the unknown-error message.
                CommonHelper.ShowMessage(AppResource.OpenProjectFileUnkownErrorMessage);
            }
            finally
            {
                if (storageFileStream != null)
                {
                    storageFileStream.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Called by Save and Save as button click event. To save the selected file.
        /// </summary>
        /// <param name="saveFileDialog">Contains the SaveFileDialog object.</param>
        private Boolean ApplySave(SaveFileDialog saveFileDialog)
        {
            string serviceName = "ApplySave";
            try
            {
                // Drops the extension the user typed, so "site.pln" and "site.txt" both save as
                // "site.pln"; a name without a dot makes Substring throw, which is logged and
                // returns false.
                String fileName = saveFileDialog.FileName.ToString().Substring(0, saveFileDialog.FileName.ToString().LastIndexOf('.'));
                // The data folder is created if missing, whatever folder the chosen file is in.
                DirectoryInfo storageFolder = new DirectoryInfo(AppRepository.Instance.DataFolderPath);
                if (!storageFolder.Exists)
                {
                    Directory.CreateDirectory(AppRepository.Instance.DataFolderPath);
                }
                Byte resultStatus = SaveProjectHelper.SaveFloorPlan(fileName + ".pln", this);
                if (resultStatus == SaveProjectHelper.SUCCESS)
                {
                    AppRepository.Instance.ProjectInfo.FilePath = fileName + ".pln";
                    // The displayed name is the text after the last backslash, without extension;
                    // for plans\site it is "site".
                    AppRepository.Instance.ProjectInfo.FileName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
                    AppRepository.Instance.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_SAVED;
                    return true;
                }
                else
                {
                    CommonHelper.ShowMessage(AppResource.FileSaveProjectSaveErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.AddLog(Severity.ERROR, LocationMap.NameSpace, LocationMap.ClassName, serviceName, "", ex);
            }
            return false;
        }
        #endregion floor plan events
        public void ResetGrid()
        {
            // Rebuilds the grid from scratch: lines are removed first so the ruler redraw creates
            // fresh ones.
            RemoveVerticalRulerGridLines();
            RemoveHorizontalRulerGridLines();
            rcVertical.ScaleHeight = verticalScaleCanvas.ActualHeight;
            rcVertical.ScaleWidth = verticalScaleCanvas.ActualWidth;
            SetRulerProperties(rcVertical, RulerControl.OrientationType.Vertical);
            rcHorizontal.ScaleHeight = horizontalScaleCanvas.ActualHeight;
            rcHorizontal.ScaleWidth = horizontalScaleCanvas.ActualWidth;
            SetRulerProperties(rcHorizontal, RulerControl.OrientationType.Horizontal);
        }
        private void SetDeviceToolTip(DependencyObject element, DeviceModel deviceModel)
        {
            if (element == null)
            {
                return;
            }
            // The tooltip gets an extra line when the primary radio has neither an included nor a
            // fitted antenna.
            bool hasAccessory = true;
            if (!deviceModel.PrimaryRadio.RadioMetadata.HasAntennaIncluded && deviceModel.PrimaryRadio.Antenna == null)
            {
                hasAccessory = false;
            }
            if (hasAccessory == false)
            {
                ToolTipService.SetToolTip(element, String.Format(AppResource.LocationMapViewDeviceToolTip, deviceModel.DeviceMetadata.ModelName, deviceModel.DeviceCoordinate.X, deviceModel.DeviceCoordinate.Y) + Environment.NewLine
                                  + AppResource.LocationMapViewDeviceToolTipNoAccessories);

            }
            else
            {
                ToolTipService.SetToolTip(element, String.Format(AppResource.LocationMapViewDeviceToolTip, deviceModel.DeviceMetadata.ModelName, deviceModel.DeviceCoordinate.X, deviceModel.DeviceCoordinate.Y));
            }
            
        }

        internal void ApplyDeviceTagTextSetting(bool showDeviceTagName, bool showDeviceTagOperationalMode, bool showDeviceTagNetworkId, bool showDeviceTagCoordinates, bool showDeviceTagType)
        {
            // Stores the five tag flags and rebuilds the text of every drawn device.
            this._showDeviceTagName = showDeviceTagName;
            this._showDeviceTagOperationalMode = showDeviceTagOperationalMode;
            this._showDeviceTagType = showDeviceTagType;
            this._showDeviceTagNetworkId = showDeviceTagNetworkId;
            this._showDeviceTagCoordinates = showDeviceTagCoordinates;
            if (_deviceImageDictionary != null)
            {
                foreach (KeyValuePair<string, ImageLabel> item in _deviceImageDictionary)
                {
                    DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary[item.Key];
                    if (deviceModel != null)
                    {
                        SetData(item.Value, deviceModel);
                    }
                }
            }
        }

        private void SetLinkToolTip(Line lineLink, NetworkLinkModel networkLinkModel)
        {
            // Removing before adding leaves a single MouseEnter subscription however often the
            // tooltip is set.
            lineLink.MouseEnter -= new MouseEventHandler(lineLink_MouseEnter);
            lineLink.MouseEnter += new MouseEventHandler(lineLink_MouseEnter);
            List<DeviceModel> devices = new List<DeviceModel>();
            devices.Add(networkLinkModel.Radio1.Device);
            devices.Add(networkLinkModel.Radio2.Device);

            // Same rule as the link colour: a missing antenna adds the no-accessories line unless
            // the link is NoLink.
            if (HaveAccessories(devices) || networkLinkModel.LinkQuality == LinkQuality.NoLink)
            {
                ToolTipService.SetToolTip(lineLink, String.Format(AppResource.LocationMapViewLinkToolTip,
                  networkLinkModel.Radio1.Device.DeviceName, networkLinkModel.RssiAtDevice1, networkLinkModel.Radio2.Device.DeviceName, networkLinkModel.RssiAtDevice2));
            }
            else
            {
                ToolTipService.SetToolTip(lineLink, String.Format(AppResource.LocationMapViewLinkToolTip,
                  networkLinkModel.Radio1.Device.DeviceName, networkLinkModel.RssiAtDevice1, networkLinkModel.Radio2.Device.DeviceName, networkLinkModel.RssiAtDevice2) + Environment.NewLine
                                  + AppResource.LocationMapViewDeviceToolTipNoAccessories);
            }
        }

        public int GetLines(string text)
        {
            // Counts lines as ReadLine returns them: "" gives 0, "a\nb" gives 2, and a trailing
            // newline adds none.
            using (TextReader reader = new StringReader(text))
            {
                int count = 0;
                while (reader.ReadLine() != null)
                {
                    count++;
                }
                return count;
            }
        }

        private void lineLink_MouseEnter(object sender, MouseEventArgs e)
        {
            Line line = (Line)sender;
            if (line != null)
            {
                // The line's tooltip text set by SetLinkToolTip.
                string tooltip = line.ToolTip.ToString();
                string lastline = tooltip.Substring(tooltip.LastIndexOf('\n') + 1);
                // For a three-line tooltip, the last line's text is replaced with the current
                // no-accessories resource; string.Replace swaps every occurrence of that text, not
                // only the last line.
                if (GetLines(tooltip) == 3)
                {
                    line.ToolTip = tooltip.Replace(lastline, AppResource.LocationMapViewDeviceToolTipNoAccessories);
                }
            }
        }

        private void SetLinkColor(Line lineLink, LinkQuality linkQuality)
        {
            // Good is green, Medium yellow, Poor red, NoLink transparent and NoAccessories grey.
            switch (linkQuality)
            {
                case LinkQuality.Good:
                    lineLink.Stroke = new SolidColorBrush(Colors.Green);
                    break;
                case LinkQuality.Medium:
                    lineLink.Stroke = new SolidColorBrush(Colors.Yellow);
                    break;
                case LinkQuality.Poor:
                    lineLink.Stroke = new SolidColorBrush(Colors.Red);
                    break;
                // NoLink lines are also collapsed below, so they neither show nor take clicks.
                case LinkQuality.NoLink:
                    lineLink.Stroke = new SolidColorBrush(Colors.Transparent);
                    break;
                case LinkQuality.NoAccessories:
                    lineLink.Stroke = new SolidColorBrush(Colors.Gray);
                    break;
            }
            // With the link view off every line is collapsed; with it on, every quality except
            // NoLink is shown.
            if (_isLinkViewOn)
            {
                if (linkQuality == LinkQuality.NoLink)
                {
                    lineLink.Visibility = Visibility.Collapsed;
                }
                else
                {
                    lineLink.Visibility = Visibility.Visible;
                }
            }
            else
            {
                lineLink.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Reload the location.
        /// </summary>
        private void ReloadLocation()
        {
            // Old lines go first, so the ruler pass after the size change builds new ones.
            RemoveHorizontalRulerGridLines();
            RemoveVerticalRulerGridLines();
            // Picks up the new floor size before LoadLocationMap recomputes the scale from it.
            _dimX = AppRepository.Instance.CurrentFloorPlanModel.DimensionX;
            _dimY = AppRepository.Instance.CurrentFloorPlanModel.DimensionY;
            LoadLocationMap();
        }

        /// <summary>
        /// Applies the device tag font color.
        /// </summary>
        private void ApplyDeviceTagFontColor()
        {
            if (_deviceImageDictionary != null)
            {
                // Every drawn device gets the floor plan's font colour.
                foreach (ImageLabel image in _deviceImageDictionary.Values)
                {
                    SetDeviceColor(image);
                }
            }
        }

        /// <summary>
        /// Applies the floor plan background color.
        /// </summary>
        private void ApplyFloorPlanBackgroundColor()
        {
            // Without a colour the backgrounds are left as they are; the same brush fills map and
            // navigator.
            if (AppRepository.Instance.CurrentFloorPlanModel.BackgroundColor != null)
            {
                SolidColorBrush colorBrush = CommonHelper.GetColorFromHex(AppRepository.Instance.CurrentFloorPlanModel.BackgroundColor);
                locationMapImageBackGroundBorder.Background = colorBrush;
                previewImageBackGroundBorder.Background = colorBrush;
            }
        }

        private bool SetDeviceLocationValue(Point taggedLocation, out Point modifiedLocation)
        {
            // Converts canvas pixels to floor units and reports whether the point lies within the
            // floor.
            modifiedLocation = new Point();
            // Abs makes negative positions positive, so 16 px left of the edge at 8 px per unit
            // gives X = 2.
            modifiedLocation.X = Math.Abs(taggedLocation.X / _unitPixelValue);
            modifiedLocation.Y = Math.Abs(taggedLocation.Y / _unitPixelValue);
            // Example: 8 px per unit and a 100-unit width: x = 840 gives 105 > 100, so false; the
            // output is filled in either case.
            if (modifiedLocation.X > _dimX || modifiedLocation.Y > _dimY)
            {
                return false;
            }
            return true;
        }

        private void RedrawDeviceLinks(NetworkLinkModel networkLinkModel)
        {
            Line lineLink;
            // Moves the line of one link to its devices' current image positions, when that line
            // exists.
            _linkLineDictionary.TryGetValue(networkLinkModel.LinkKey1, out lineLink);
            if (lineLink == null)
            {
                return;
            }
            SetLinkPosition(lineLink, networkLinkModel);
        }

        private void CalculateGPSCoordinate(DeviceModel deviceModel)
        {
            // Only floor plans that use GPS get a GPS coordinate.
            if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
            {
                Point xyCoordinate = new Point();
                // Coordinates are moved to a centre origin with Y pointing up; example: floor
                // 100x50 and device (30, 10) give (-20, 15).
                xyCoordinate.X = deviceModel.DeviceCoordinate.X - AppRepository.Instance.CurrentFloorPlanModel.DimensionX / 2f;
                xyCoordinate.Y = (AppRepository.Instance.CurrentFloorPlanModel.DimensionY / 2f) - deviceModel.DeviceCoordinate.Y;
                // The offset from the centre is combined with the plan's GPS centre by the helper.
                deviceModel.DeviceGPSCoordinate = GPSHelper.GetGPSCoordinate(AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item1, AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2, xyCoordinate);
            }
        }

        /// <summary>
        /// Initializes the location map context menu.
        /// </summary>
        private void InitContextMenu()
        {
            // Wires the five device context menu items to their handlers.
            DeviceContextMenuRename.Click += new RoutedEventHandler(DeviceContextMenuRename_Click);
            DeviceContextMenuRemoveFromMap.Click += new RoutedEventHandler(DeviceContextMenuRemoveFromMap_Click);
            DeviceContextMenuChangePosition.Click += new RoutedEventHandler(DeviceContextMenuChangePosition_Click);
            DeviceContextMenuChangeNetworkId.Click += new RoutedEventHandler(DeviceContextMenuChangeNetworkId_Click);
            DeviceContextMenuProperties.Click += new RoutedEventHandler(DeviceContextMenuProperties_Click);
        }

        /// <summary>
        /// Refresh device context menu sub Items
        /// </summary>
        private void RefreshDeviceContextMenu()
        {
            // Items after the first nine are removed each time the menu is prepared.
            int count = DeviceContextMenu.Items.Count;
            while (count > 9)
            {
                DeviceContextMenu.Items.RemoveAt(count - 1);
                count = DeviceContextMenu.Items.Count;
            }
            // An unknown device leaves the menu disallowed.
            DeviceModel device = AppRepository.Instance.DeviceDictionary.TryGetValue(_rightClickDeviceId);
            if (device == null)
            {
                _displayContextMenu = false;
                return;
            }
            else
            {
                DeviceContextMenuRename.IsEnabled = true;
                DeviceContextMenuRemoveFromMap.IsEnabled = true;
                DeviceContextMenuChangeNetworkId.IsEnabled = true;
                DeviceContextMenuProperties.IsEnabled = true;

                // Position can be changed only on GPS floor plans, since the dialog edits GPS
                // coordinates.
                if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate)
                {
                    DeviceContextMenuChangePosition.IsEnabled = true;
                }
                else
                {
                    DeviceContextMenuChangePosition.IsEnabled = false;
                }

                // The item reads "network id" or "SSID" by the product line's id type.
                if (device.DeviceMetadata.ProductLine.NetworkIdType == "Network ID")
                {
                    DeviceContextMenuChangeNetworkId.Header = AppResource.DeviceContextMenuChangeNetworkIdText;
                }
                else
                {
                    DeviceContextMenuChangeNetworkId.Header = AppResource.DeviceContextMenuChangeSSIDText;
                }

                // Allows Canvas_MouseRightButtonDown to let this one right-click through.
                _displayContextMenu = true;
            }
        }

        /// <summary>
        /// Device Rename menu item click event handler.
        /// </summary>
        /// <param name="sender">Contains object.</param>
        /// <param name="e">Contains RoutedEventArgs.</param>
        private void DeviceContextMenuRename_Click(object sender, RoutedEventArgs e)
        {
            // Opens the rename dialog for the right-clicked device, found through the repository
            // indexer.
            DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary[_rightClickDeviceId];
            if (deviceModel != null)
            {
                RenameDevice renameDeviceView = new RenameDevice();
                RenameDeviceViewModel renameDeviceViewModel = new RenameDeviceViewModel(deviceModel);
                renameDeviceView.DataContext = renameDeviceViewModel;
                RenameDeviceChildWindow.Content = renameDeviceView;
                RenameDeviceChildWindow.Focus();
                RenameDeviceChildWindow.Show();
            }
        }

        /// <summary>
        /// Device Remove from menu item click event handler.
        /// </summary>
        /// <param name="sender">Contains object.</param>
        /// <param name="e">Contains RoutedEventArgs.</param>
        private void DeviceContextMenuRemoveFromMap_Click(object sender, RoutedEventArgs e)
        {
            // Removes the right-clicked device: image first, then the repository entry, then the
            // sequence number; deletion is reported in the background and the plan marked
            // modified.
            DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(_rightClickDeviceId);
            if (deviceModel != null)
            {
                // The image is taken off before the repository removal, since the collection
                // handler does nothing on Remove.
                RemoveDeviceFromMap(deviceModel);
                AppRepository.Instance.DeviceDictionary.Remove(_rightClickDeviceId);
                AppRepository.Instance.ResetSequenceNumber(deviceModel);
                new BackgroundWorkerCommand
                {
                    DoWork = BackgroundHelper.DeviceDeleted
                }.Execute(deviceModel);
                AppRepository.Instance.FloorPlanStatus = ConsoleConstants.FLOOR_PLAN_STATUS_MODIFIED;
            }
        }

        /// <summary>
        /// Device Change Position menu item click event handler.
        /// </summary>
        /// <param name="sender">Contains object.</param>
        /// <param name="e">Contains RoutedEventArgs.</param>
        private void DeviceContextMenuChangePosition_Click(object sender, RoutedEventArgs e)
        {
            // Opens the GPS position editor for the right-clicked device.
            DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(_rightClickDeviceId);
            if (deviceModel != null)
            {
                EditDeviceGPSCoordinate editDeviceGPSCoordinate = new EditDeviceGPSCoordinate();
                EditDeviceGPSCoordinateViewModel editDeviceGPSCoordinateViewModel = new EditDeviceGPSCoordinateViewModel(deviceModel);
                editDeviceGPSCoordinate.SetDataContext(editDeviceGPSCoordinateViewModel);
                ChangePositionChildWindow.Content = editDeviceGPSCoordinate;
                ChangePositionChildWindow.Focus();
                ChangePositionChildWindow.Show();
            }
        }

        /// <summary>
        /// Device Change NetwotkId menu item click event handler.
        /// </summary>
        /// <param name="sender">Contains object.</param>
        /// <param name="e">Contains RoutedEventArgs.</param>
        private void DeviceContextMenuChangeNetworkId_Click(object sender, RoutedEventArgs e)
        {
            // Opens the network id dialog for the right-clicked device after its id list is
            // filled.
            DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(_rightClickDeviceId);
            if (deviceModel != null)
            {
                ChangeNetworkId changeNetworkId = new ChangeNetworkId(deviceModel);
                ChangeNetworkIDViewModel changeNetworkIDViewModel = new ChangeNetworkIDViewModel(deviceModel);
                changeNetworkId.DataContext = changeNetworkIDViewModel;
                changeNetworkId.SetNetworkIdSource();
                ChangeNetworkIdChildWindow.Content = changeNetworkId;
                ChangeNetworkIdChildWindow.Focus();
                ChangeNetworkIdChildWindow.Show();
            }
        }

        /// <summary>
        /// Device RF view menu item click event handler.
        /// </summary>
        /// <param name="sender">Contains object.</param>
        /// <param name="e">Contains RoutedEventArgs.</param>
        private void DeviceContextMenuRFView_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Device Proeprties menu item click event handler.
        /// </summary>
        /// <param name="sender">Contains object.</param>
        /// <param name="e">Contains RoutedEventArgs.</param>
        private void DeviceContextMenuProperties_Click(object sender, RoutedEventArgs e)
        {
            // Opens device properties from the menu; unlike the double-click path, no Closed
            // handler is attached here.
            DeviceModel selectedDeviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(_rightClickDeviceId);

            if (selectedDeviceModel != null)
            {
                List<RadioModel> radioModel = LinkHelper.GetAvailableRadios(selectedDeviceModel.PrimaryRadio);
                DeviceProperties deviceProperties = new DeviceProperties(selectedDeviceModel, radioModel);
                (System.Windows.Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Content = deviceProperties;
                (System.Windows.Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Focus();
                (System.Windows.Application.Current.MainWindow as MainWindow).DevicePropertiesWindow.Show();
            }
        }
        #endregion device context menu event handler

        #region device related event handler
        private void DrawDeviceOnFloorPlan(DeviceModel deviceModel, ImageLabel draggedImage = null)
        {
            // Without a drag image, a new image is created hidden (opacity 0) and shown by
            // SetDevicePosition once its size is known.
            if (draggedImage == null)
            {
                draggedImage = new ImageLabel();
                draggedImage.ImageSource = new BitmapImage(deviceModel.PrimaryRadio.CurrentOperatingMode.OperatingModeImagePath);
                draggedImage.Opacity = 0d;
                // The loaded handler places the image, reports its position and redraws its links.
                draggedImage.ControlLoaded += new RoutedEventHandler(newDeviceImage_ControlLoaded);
                locationMap.Children.Add(draggedImage);
            }
            else
            {
                // A dropped drag image is already on the map and is reused.
                draggedImage.ControlLoaded += new RoutedEventHandler(newDeviceImage_ControlLoaded);
            }
            // Dictionary.Add throws if the key already has an image.
            _deviceImageDictionary.Add(deviceModel.DeviceKey, draggedImage);
            // The Tag becomes the device key, which every handler uses to find the model.
            draggedImage.Tag = deviceModel.DeviceKey;
            // Mouse handlers, alignment and text style are attached before content is set.
            SetDroppedDeviceImage(draggedImage);
            SetDeviceToolTip(draggedImage, deviceModel);
            SetData(draggedImage, deviceModel);
            SetDeviceColor(draggedImage);
            SetDevicePosition(draggedImage, deviceModel);
        }
        private void SetCustomCursor(DependencyObject d,Cursor cursorType)
        {
            // On the map or navigator frame the requested cursor is used only when zoom allows
            // panning; otherwise the arrow shows.
            if (d.Equals(locationMap) || d.Equals(previewFrameCanvas))
            {
                // Same 0.05 px threshold as the press handler.
                if ((Math.Round(_availablePanX, 1) != 0) || (Math.Round(_availablePanY, 1) != 0))
                {
                    Mouse.SetCursor(cursorType);
                }
                else
                {
                    Mouse.SetCursor(Cursors.Arrow);
                }
            }
            else if (d.GetType().Name == "ImageLabel")
            {
                if ((Math.Round(_availablePanX, 1) != 0) || (Math.Round(_availablePanY, 1) != 0))
                {
                    Mouse.SetCursor(Cursors.Arrow);
                }
                else
                {
                    Mouse.SetCursor(Cursors.Arrow);
                }
            }
        }
        private void SetDroppedDeviceImage(ImageLabel deviceImage)
        {
            // Attaches the device image's handlers and sets its text style.
            deviceImage.VerticalAlignment = VerticalAlignment.Stretch;
            deviceImage.HorizontalAlignment = HorizontalAlignment.Stretch;
            deviceImage.MouseEnter += new MouseEventHandler(newDeviceImage_MouseEnter);
            deviceImage.MouseLeave += new MouseEventHandler(newDeviceImage_MouseLeave);
            deviceImage.MouseMove += new MouseEventHandler(newDeviceImage_MouseMove);
            // Two left-press handlers: the first starts a move, the second counts clicks for the
            // double click.
            deviceImage.MouseLeftButtonDown += new MouseButtonEventHandler(newDevice_MouseLeftButtonDown);
            deviceImage.MouseLeftButtonDown += _deviceClickManager.HandleClick;
            deviceImage.MouseLeftButtonUp += new MouseButtonEventHandler(newDeviceImage_MouseLeftButtonUp);
            deviceImage.MouseRightButtonDown += new MouseButtonEventHandler(newDeviceImage_MouseRightButtonDown);
            deviceImage.MouseRightButtonUp += new MouseButtonEventHandler(newDeviceImage_MouseRightButtonUp);
            deviceImage.MouseDoubleClick += new MouseButtonEventHandler(deviceImage_MouseDoubleClick);
            deviceImage.FontSize = 9;
            deviceImage.TextAlignment = System.Windows.TextAlignment.Center;
        }

        private void deviceImage_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void SetDevicePosition(ImageLabel deviceImage)
        {
            // Looks the device up by the image's Tag and places it; unknown keys are skipped.
            DeviceModel deviceModel = AppRepository.Instance.DeviceDictionary.TryGetValue(deviceImage.Tag.ToString());
            if (deviceModel != null)
            {
                SetDevicePosition(deviceImage, deviceModel);
            }
        }

        private void SetDevicePosition(ImageLabel newDeviceImage, DeviceModel deviceModel)
        {
            // Places the image centre at the device coordinate under the current zoom and pan, in
            // map pixels.
            Point imageCenter = newDeviceImage.GetImageCenter();
            // An image not yet laid out has a zero centre and is left in place, still hidden.
            if (imageCenter.X != 0 && imageCenter.Y != 0)
            {
                Point taggedLocation = new Point();
                // Floor units to pixels; example: (30, 10) at 8 px per unit gives (240, 80).
                Point imagePoint = new Point(deviceModel.DeviceCoordinate.X, deviceModel.DeviceCoordinate.Y);
                imagePoint.X = Math.Abs(imagePoint.X * _unitPixelValue);
                imagePoint.Y = Math.Abs(imagePoint.Y * _unitPixelValue);
                // Scaled about the zoom centre by the current zoom, since ZoomPoint divides by a
                // previous zoom of 1.
                taggedLocation = ZoomPoint(_zoomFactor, 1, imagePoint);

                // The pan offset on screen is the tentative pan times zoom.
                double xCoordinate = _tempPanX * _zoomFactor;
                double yCoordinate = _tempPanY * _zoomFactor;
                taggedLocation.X = taggedLocation.X + xCoordinate;
                taggedLocation.Y = taggedLocation.Y + yCoordinate;
                // Top-left is the centre point minus the centre offset; with a 16x16 centre
                // offset, (240, 80) gives left 224, top 64.
                Canvas.SetLeft(newDeviceImage, taggedLocation.X - imageCenter.X);
                Canvas.SetTop(newDeviceImage, taggedLocation.Y - imageCenter.Y);
                Panel.SetZIndex(newDeviceImage, DEVICE_ZINDEX);
                // Reveals images created hidden by DrawDeviceOnFloorPlan.
                newDeviceImage.Opacity = 1d;
            }
        }
        #endregion device related event handler

        #region NotificationMaps
        public void report_GenerateCSVFormatBOMReport()
        {
            try
            {
                // Writes the bill of materials as CSV, followed by the disclaimer text; any
                // exception is shown to the user.
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = AppResource.ReportSaveCSVFileDialogFilter;
                dlg.DefaultExt = AppResource.ReportSaveCSVFileDialogDefaultExtension;
                bool? dialogResult = dlg.ShowDialog();
                if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
                {
                    // The report is built only after a file has been chosen.
                    StringBuilder CSV = GenerateBOMCSVReport();
                    using (FileStream fs = dlg.OpenFile() as FileStream)
                    {
                        // Encoded as UTF-8 and written as raw bytes, with no byte order mark.
                        UTF8Encoding encodingData = new UTF8Encoding();
                        Byte[] encodedBytesData = encodingData.GetBytes(CSV.ToString().ToCharArray());

                        fs.Write(encodedBytesData, 0, encodedBytesData.Length);
                        // The disclaimer follows after a CRLF.
                        encodedBytesData = encodingData.GetBytes(("\r\n" + AppResource.StartupScreenDisclaimerTextBlock).ToString().ToCharArray());
                        fs.Write(encodedBytesData, 0, encodedBytesData.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonHelper.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Loads the bill of meterils data.
        /// </summary>
        /// <param name="listOfDevices">Contains the list of devices.</param>
        private List<MaterialBillItems> LoadBillOfMaterilsData(List<DeviceModel> listOfDevices, Dictionary<String, Tuple<String, String, int>> allAccessaries, Dictionary<string, Tuple<string, string, int>> expModules)
        {
            // Builds report rows: device models first in metadata order, then accessories, then
            // expansion modules, numbered consecutively.
            List<MaterialBillItems> materialBillItemsList = new List<MaterialBillItems>();
            MaterialBillItems materialBillItem = new MaterialBillItems();
            int iCounter = 1;
            int Noofsets = 0;
            foreach (ModelMetadataModel modelMetadaDataModel in MetadataRepository.Instance.Models.Values)
            {
                // Number of placed devices of this model.
                Noofsets = listOfDevices.Count(a => a.DeviceMetadata.ModelId == modelMetadaDataModel.ModelId);
                // Models sold in sets are counted in sets rounded up; example: 5 devices with sets
                // of 2 give 3.
                if (modelMetadaDataModel.DeviceSetCount > 1)
                {
                    int count = Noofsets / modelMetadaDataModel.DeviceSetCount;
                    if ((Noofsets % modelMetadaDataModel.DeviceSetCount) > 0)
                        Noofsets = count + 1;
                    else
                        Noofsets = count;
                }
                // Models with no devices get no row and use no number.
                if (Noofsets > 0)
                {
                    materialBillItem = new MaterialBillItems();
                    materialBillItem.SrNO = iCounter;
                    materialBillItem.DeviceType = modelMetadaDataModel.ModelName;
                    materialBillItem.DeviceModelNumber = modelMetadaDataModel.PartNumber;
                    materialBillItem.Quantity = Noofsets;
                    materialBillItemsList.Add(materialBillItem);
                    iCounter += 1;
                }
            }
            // Accessory and expansion rows continue the numbering after the device rows.
            foreach (KeyValuePair<String, Tuple<String, String, int>> accessory in allAccessaries)
            {
                materialBillItem = new MaterialBillItems();
                materialBillItem.SrNO = iCounter;
                materialBillItem.DeviceType = accessory.Value.Item1;
                materialBillItem.DeviceModelNumber = accessory.Value.Item2;
                materialBillItem.Quantity = accessory.Value.Item3;
                materialBillItemsList.Add(materialBillItem);
                iCounter += 1;
            }
            foreach (KeyValuePair<string, Tuple<string, string, int>> expModule in expModules)
            {
                materialBillItem = new MaterialBillItems();
                materialBillItem.SrNO = iCounter;
                materialBillItem.DeviceType = expModule.Value.Item1;
                materialBillItem.DeviceModelNumber = expModule.Value.Item2;
                materialBillItem.Quantity = expModule.Value.Item3;
                materialBillItemsList.Add(materialBillItem);
                iCounter += 1;
            }
            return materialBillItemsList;
        }

        public Dictionary<String, DeviceModel> GetNetworkDeviceDetails()
        {
            // A new dictionary of the same device objects, copied from the repository.
            Dictionary<String, DeviceModel> networkModels = new Dictionary<string, DeviceModel>();
            foreach (KeyValuePair<String, DeviceModel> item in AppRepository.Instance.DeviceDictionary)
            {
                networkModels.Add(item.Key, item.Value);
            }
            return networkModels;
        }

        private Dictionary<string, Tuple<string, string, int>> GetAccessariesDetails()
        {
            // Counts accessories by metadata id: wall mounting kits once per device, then adapter,
            // antenna, cable and surge suppressor once per radio that has them.
            List<RadioModel> radiosWithAccessories = AppRepository.Instance.RadioDictionary.Values.ToList().
                         Where(radio => (radio.Adapter != null || radio.Antenna != null || radio.Cable != null || radio.SurgeSuppressor != null)).ToList();
            Dictionary<string, Tuple<string, string, int>> accessoryDetails = new Dictionary<string, Tuple<string, string, int>>();
            IEnumerable<DeviceModel> lstDevice = AppRepository.Instance.DeviceDictionary.Values.ToList<DeviceModel>().Where(device => device.WallMountingKit != null);
            foreach (DeviceModel device in lstDevice)
            {
                // The first occurrence adds a count of 1; later ones replace the tuple with the
                // count plus one.
                if (!accessoryDetails.ContainsKey(device.WallMountingKit.MetadataModel.Id))
                {
                    accessoryDetails.Add(device.WallMountingKit.MetadataModel.Id, new Tuple<string, string, int>(device.WallMountingKit.MetadataModel.Name, device.WallMountingKit.MetadataModel.PartNumber, 1));
                }
                else
                {
                    accessoryDetails[device.WallMountingKit.MetadataModel.Id] = new Tuple<string, string, int>(device.WallMountingKit.MetadataModel.Name, device.WallMountingKit.MetadataModel.PartNumber, accessoryDetails[device.WallMountingKit.MetadataModel.Id].Item3 + 1);
                }
            }

            // Radio accessories go into the same dictionary, so an id shared with a kit adds to
            // the same row.
            foreach (RadioModel radio in radiosWithAccessories)
            {
                if (radio.Adapter != null)
                {
                    if (!accessoryDetails.ContainsKey(radio.Adapter.MetadataModel.Id))
                    {
                        accessoryDetails.Add(radio.Adapter.MetadataModel.Id, new Tuple<string, string, int>(radio.Adapter.MetadataModel.Name, radio.Adapter.MetadataModel.PartNumber, 1));
                    }
                    else
                    {
                        accessoryDetails[radio.Adapter.MetadataModel.Id] = new Tuple<string, string, int>(radio.Adapter.MetadataModel.Name, radio.Adapter.MetadataModel.PartNumber, accessoryDetails[radio.Adapter.MetadataModel.Id].Item3 + 1);
                    }
                }
                if (radio.Antenna != null)
                {
                    if (!accessoryDetails.ContainsKey(radio.Antenna.MetadataModel.Id))
                    {
                        accessoryDetails.Add(radio.Antenna.MetadataModel.Id, new Tuple<string, string, int>(radio.Antenna.MetadataModel.Name, radio.Antenna.MetadataModel.PartNumber, 1));
                    }
                    else
                    {
                        accessoryDetails[radio.Antenna.MetadataModel.Id] = new Tuple<string, string, int>(radio.Antenna.MetadataModel.Name, radio.Antenna.MetadataModel.PartNumber, accessoryDetails[radio.Antenna.MetadataModel.Id].Item3 + 1);
                    }
                }
                if (radio.Cable != null)
                {
                    if (!accessoryDetails.ContainsKey(radio.Cable.MetadataModel.Id))
                    {
                        accessoryDetails.Add(radio.Cable.MetadataModel.Id, new Tuple<string, string, int>(radio.Cable.MetadataModel.Name, radio.Cable.MetadataModel.PartNumber, 1));
                    }
                    else
                    {
                        accessoryDetails[radio.Cable.MetadataModel.Id] = new Tuple<string, string, int>(radio.Cable.MetadataModel.Name, radio.Cable.MetadataModel.PartNumber, accessoryDetails[radio.Cable.MetadataModel.Id].Item3 + 1);
                    }
                }
                if (radio.SurgeSuppressor != null)
                {
                    if (!accessoryDetails.ContainsKey(radio.SurgeSuppressor.MetadataModel.Id))
                    {
                        accessoryDetails.Add(radio.SurgeSuppressor.MetadataModel.Id, new Tuple<string, string, int>(radio.SurgeSuppressor.MetadataModel.Name, radio.SurgeSuppressor.MetadataModel.PartNumber, 1));
                    }
                    else
                    {
                        accessoryDetails[radio.SurgeSuppressor.MetadataModel.Id] = new Tuple<string, string, int>(radio.SurgeSuppressor.MetadataModel.Name, radio.SurgeSuppressor.MetadataModel.PartNumber, accessoryDetails[radio.SurgeSuppressor.MetadataModel.Id].Item3 + 1);
                    }
                }
            }
            return accessoryDetails;
        }

        private Dictionary<string, Tuple<string, string, int>> GetExpansionModuleDetails()
        {
            // Sums expansion module quantities by metadata id across all devices, skipping entries
            // with quantity 0.
            Dictionary<string, Tuple<string, string, int>> expansionModuleDetails = new Dictionary<string, Tuple<string, string, int>>();
            foreach (KeyValuePair<string, DeviceModel> deviceEntry in AppRepository.Instance.DeviceDictionary)
            {
                if (deviceEntry.Value.ExpansionModules != null)
                {
                    foreach (ExpansionModuleModel expModule in deviceEntry.Value.ExpansionModules)
                    {
                        if (expModule.Quantity > 0)
                        {
                            if (!expansionModuleDetails.ContainsKey(expModule.MetadataModel.Id))
                            {
                                expansionModuleDetails.Add(expModule.MetadataModel.Id, new Tuple<string, string, int>(expModule.MetadataModel.Name, expModule.MetadataModel.PartNumber, expModule.Quantity));
                            }
                            else
                            {
                                // Example: two devices with 2 and 3 of the same module give 5.
                                expansionModuleDetails[expModule.MetadataModel.Id] = new Tuple<string, string, int>(expModule.MetadataModel.Name, expModule.MetadataModel.PartNumber, expansionModuleDetails[expModule.MetadataModel.Id].Item3 + expModule.Quantity);
                            }
                        }
                    }
                }
            }
            return expansionModuleDetails;
        }

        /// <summary>
        /// Used to Generate BOM CSV report
        /// </summary>
        /// <returns>Returns StringBuilder object</returns>
        private StringBuilder GenerateBOMCSVReport()
        {
            // Collects devices, expansion modules and accessories, turns them into rows, then
            // writes a header and one line per row.
            List<DeviceModel> listOfDevices = GetNetworkDeviceDetails().Values.ToList<DeviceModel>();
            Dictionary<String, Tuple<String, String, int>> expModules = GetExpansionModuleDetails();
            Dictionary<String, Tuple<String, String, int>> allAccessaries = GetAccessariesDetails();
            List<MaterialBillItems> materialBillItemsList = LoadBillOfMaterilsData(listOfDevices, allAccessaries, expModules);
            
            StringBuilder CSV = new StringBuilder();
            // Header line of the four column titles.
            CSV.AppendLine(string.Format("{0},{1},{2},{3}", AppResource.CSVReportSrNo, AppResource.CSVReportDeviceType, AppResource.CSVReportOrderCode, AppResource.CSVReportQuantity));

            foreach (MaterialBillItems billItem in materialBillItemsList)
            {
                    // When either the type or the order code contains a comma, both are put in
                    // double quotes; example: 1,"Kit, wall","123",2.
                    if (billItem.DeviceModelNumber.Contains(",") || billItem.DeviceType.Contains(","))
                    {
                    CSV.AppendLine(string.Format("{0},\"{1}\",\"{2}\",{3}", billItem.SrNO, billItem.DeviceType, billItem.DeviceModelNumber, billItem.Quantity));
                    }
                    else
                    {
                    CSV.AppendLine(string.Format("{0},{1},{2},{3}", billItem.SrNO, billItem.DeviceType, billItem.DeviceModelNumber, billItem.Quantity));
                }
            }
            return CSV;
        }
        #endregion NotificationMaps

        #region device tag
        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="deviceImage">ImageLabel control.</param>
        /// <param name="deviceModel">Device model.</param>
        private void SetData(ImageLabel deviceImage, DeviceModel deviceModel)
        {
            // Builds the device tag text one line per enabled item, then repositions the image,
            // whose placement is computed from GetImageCenter.
            deviceImage.Text = "";

            StringBuilder sb = new StringBuilder();
            if (_showDeviceTagName == true)
            {
                sb.AppendLine(deviceModel.DeviceName);
            }

            if (_showDeviceTagType == true)
            {
                sb.AppendLine(deviceModel.DeviceMetadata.ModelName);
            }

            // With more than one radio, mode and network lines name their radio.
            int numberOfRadios = deviceModel.DeviceMetadata.Radios.Count;

            String NetworkTextValue;
            // "Network ID" product lines label ids as network id, the others as SSID.
            if (deviceModel.DeviceMetadata.ProductLine.NetworkIdType == "Network ID")
            {
                NetworkTextValue = AppResource.NetworkID;
            }
            else
            {
                NetworkTextValue = AppResource.SSID;
            }
            // One operating mode line per radio.
            if (_showDeviceTagOperationalMode == true)
            {
                foreach (int radioId in deviceModel.DeviceMetadata.Radios.Keys)
                {
                    RadioModel CurrentRadio = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(deviceModel, radioId)];

                    if (numberOfRadios > 1)
                    {
                        sb.AppendLine(String.Format(AppResource.LocationMapViewDeviceTagOpModeRadio, CurrentRadio.RadioMetadata.Name, CurrentRadio.CurrentOperatingMode.DisplayName));
                    }
                    else
                    {
                        sb.AppendLine(String.Format(AppResource.LocationMapViewDeviceTagOpModeDevice, CurrentRadio.CurrentOperatingMode.DisplayName));
                    }
                }
            }

            if (_showDeviceTagNetworkId == true)
            {
                foreach (int radioId in deviceModel.DeviceMetadata.Radios.Keys)
                {
                    RadioModel CurrentRadio = AppRepository.Instance.RadioDictionary[CommonHelper.GetRadioKey(deviceModel, radioId)];
                    // Radios with a null network id get no line; an empty id still gets one.
                    if (CurrentRadio.NetworkId != null)
                    {
                        if (numberOfRadios > 1)
                        {
                            sb.AppendLine(String.Format(AppResource.LocationMapViewDeviceTagNetworkIdRadio, CurrentRadio.RadioMetadata.Name, NetworkTextValue, CurrentRadio.NetworkId));
                        }
                        else
                        {
                            sb.AppendLine(String.Format(AppResource.LocationMapViewDeviceTagNetworkIdDevice, NetworkTextValue, CurrentRadio.NetworkId));
                        }
                    }
                }
            }

            if (_showDeviceTagCoordinates == true)
            {
                // GPS is shown when the plan uses it and the device has a GPS value; otherwise the
                // X/Y floor coordinate.
                if (AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate && deviceModel.DeviceGPSCoordinate != null)
                {
                    String latitudeDirection;
                    // The helpers return unsigned values and a direction letter for display.
                    Double latitude = CommonHelper.GetLatitudeDirectionString(deviceModel.DeviceGPSCoordinate.Item1, out latitudeDirection);
                    String longitudeDirection;
                    Double longitude = CommonHelper.GetLongitudeDirectionString(deviceModel.DeviceGPSCoordinate.Item2, out longitudeDirection);

                    sb.AppendLine(String.Format(AppResource.LocationMapViewDeviceTagGpsCoordinates, latitude, latitudeDirection, longitude, longitudeDirection));
                }
                else
                {
                    sb.AppendLine(String.Format(AppResource.LocationMapViewDeviceTagXyCoordinates, deviceModel.DeviceCoordinate.X, deviceModel.DeviceCoordinate.Y));
                }
            }
            deviceImage.Text = sb.ToString();
            deviceImage.ShowText = true;
            SetDevicePosition(deviceImage, deviceModel);
        }

        /// <summary>
        /// Gets the device coordinate.
        /// </summary>
        /// <param name="taggedLocation">Contains the tagged location.</param>
        /// <returns>Returns the device coordinate.</returns>
        private Point GetDeviceCoordinate(Point taggedLocation)
        {
            // Pixels to floor units, with Abs, and without the bounds check of
            // SetDeviceLocationValue.
            Point modifiedLocation = new Point();
            modifiedLocation.X = Math.Abs(taggedLocation.X / _unitPixelValue);
            modifiedLocation.Y = Math.Abs(taggedLocation.Y / _unitPixelValue);
            return modifiedLocation;
        }
        #endregion device tag

        /// <summary>
        /// Redraw the links.
        /// </summary>
        public void RedrawLinks()
        {
            // Moves every link line whose link is still in the repository to its devices' image
            // centres.
            foreach (KeyValuePair<string, Line> kvp in _linkLineDictionary)
            {
                NetworkLinkModel networkLinkModel = AppRepository.Instance.LinkDictionary.TryGetValue(kvp.Key);
                if (networkLinkModel != null)
                {
                    SetLinkPosition(kvp.Value, networkLinkModel);
                }
            }
        }

        private void SetLinkPosition(Line lineLink, NetworkLinkModel networkLinkModel)
        {
            ImageLabel image1;
            // Both device images must exist and be laid out; otherwise the line stays as it is.
            _deviceImageDictionary.TryGetValue(networkLinkModel.Radio1.Device.DeviceKey, out image1);
            ImageLabel image2;
            _deviceImageDictionary.TryGetValue(networkLinkModel.Radio2.Device.DeviceKey, out image2);
            if (image1 == null || image2 == null)
            {
                return;
            }
            Point imageCenter1 = image1.GetImageCenter();
            Point imageCenter2 = image2.GetImageCenter();
            // A zero centre means the image has not been measured yet.
            if ((imageCenter1.X == 0 && imageCenter1.Y == 0) || (imageCenter2.X == 0 && imageCenter2.Y == 0))
            {
                return;
            }
            Point tempxyPoint = new Point();
            tempxyPoint.X = Canvas.GetLeft(image1);
            tempxyPoint.Y = Canvas.GetTop(image1);
            // An image never positioned has NaN for Left, and that end of the line is then left
            // unchanged; only X is checked.
            if (!double.IsNaN(tempxyPoint.X))
            {
                lineLink.X1 = tempxyPoint.X + imageCenter1.X;
                lineLink.Y1 = tempxyPoint.Y + imageCenter1.Y;
            }
            tempxyPoint.X = Canvas.GetLeft(image2);
            tempxyPoint.Y = Canvas.GetTop(image2);
            if (!double.IsNaN(tempxyPoint.X))
            {
                lineLink.X2 = tempxyPoint.X + imageCenter2.X;
                lineLink.Y2 = tempxyPoint.Y + imageCenter2.Y;
            }
        }

        public void SetDeviceColor(ImageLabel deviceImage)
        {
            // Without a font colour the tag keeps its current foreground.
            if (AppRepository.Instance.CurrentFloorPlanModel.FontColor != null)
            {
                deviceImage.ImageTextForeground = CommonHelper.GetColorFromHex(AppRepository.Instance.CurrentFloorPlanModel.FontColor);
            }
        }

        private int GetDeviceId(String deviceMetadataId)
        {
            int deviceId;
            // Next id per model: the first device of a model gets 1, and a model at 7 gets 8.
            if (_deviceIdDictionary.TryGetValue(deviceMetadataId, out deviceId))
            {
                ++deviceId;
                _deviceIdDictionary[deviceMetadataId] = deviceId;
            }
            else
            {
                _deviceIdDictionary.Add(deviceMetadataId, 1);
                deviceId = 1;
            }
            return deviceId;
        }

        private void RemoveDeviceFromMap(DeviceModel deviceModel)
        {
            ImageLabel deviceImage;
            // Removes the image from the map if drawn; the lookup entry is removed either way.
            _deviceImageDictionary.TryGetValue(deviceModel.DeviceKey, out deviceImage);
            if (deviceImage != null)
            {
                locationMap.Children.Remove(deviceImage);
            }
            _deviceImageDictionary.Remove(deviceModel.DeviceKey);
        }

        public void Dispose()
        {
            // Detaches the control from cursors, its own elements and the shared repository, so
            // repository events no longer reach it.
            customCursor.Clear();
            DeregisterEventHandlers();
            // Removing LayoutRoot's children drops every element it holds; the field is then set
            // to null.
            this.LayoutRoot.Children.Clear();
            this.LayoutRoot = null;
            // The shared repository outlives this control, so its subscriptions are removed here.
            AppRepository.Instance.DeviceDictionary.CollectionChanged -= new NotifyCollectionChangedEventHandler(DeviceDictionary_CollectionChanged);
            AppRepository.Instance.DeviceDictionary.ItemPropertyChanged -= new PropertyChangedEventHandler(DeviceDictionary_ItemPropertyChanged);
            AppRepository.Instance.CurrentFloorPlanModel.PropertyChanged -= new PropertyChangedEventHandler(CurrentFloorPlanModel_PropertyChanged);
            AppRepository.Instance.LinkDictionary.CollectionChanged -= new NotifyCollectionChangedEventHandler(LinkDictionary_CollectionChanged);
            AppRepository.Instance.LinkDictionary.ItemPropertyChanged -= new PropertyChangedEventHandler(LinkDictionary_ItemPropertyChanged);
            AppRepository.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
            AppRepository.Instance.RadioDictionary.ItemPropertyChanged -= new PropertyChangedEventHandler(RadioDictionary_ItemPropertyChanged);
            AppRepository.Instance.ProjectInfo.PropertyChanged -= new PropertyChangedEventHandler(ProjectInfo_PropertyChanged);
        }

        private void DeviceContextMenu_Opened(object sender, RoutedEventArgs e)
        {

        }

        private void locationMap_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Only an Image source, such as a device icon, lets the context menu open; marking any
            // other source handled cancels the menu.
            if (e.OriginalSource.GetType() == typeof(Image))
            {
                return;
            }
            e.Handled = true;
        }
    }
}
