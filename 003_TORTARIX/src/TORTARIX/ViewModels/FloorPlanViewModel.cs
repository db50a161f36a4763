/*
 * Backs the floor plan edit dialog: the constructor copies a FloorPlanModel into bindable fields,
 * and the properties raise change notifications and feed IDataErrorInfo validation of the
 * dimensions, the image and the GPS centre. Changing the unit rescales the dimension text, and
 * enabling GPS forces kilometres. Apply and OK both run Save, which checks the image file,
 * validates, works out which devices still fit the new bounds, and may ask about misplaced devices
 * in a child window before UpdateFloorPlan writes into
 * AppRepository.Instance.CurrentFloorPlanModel. Close only sets NeedClose and raises its
 * notification for the view to act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using TORTARIX.Command;
using TORTARIX.Core.LogManagement;
using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.Resources;
using TORTARIX.Validators;
using TORTARIX.Views.Common;
using TORTARIX.Views.Map;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// View Model Class for FloorPlan Control.
    /// </summary>
    public class FloorPlanViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Private Properties

        /// <summary>
        /// Name space 
        /// </summary>
        private const string NameSpace = "TORTARIX.Views.Map";

        /// <summary>
        /// Class name
        /// </summary>
        private const string ClassName = "EditFloorPlan";

        /// <summary>
        /// Temporary Image file name.
        /// </summary>
        private const string temporaryImageFileName = "\\TemporaryImageFileCreated.Jpeg";

        #endregion

        #region Public Properties

        /// <summary>
        /// Use Floor plan image property name.
        /// </summary>
        public const string UseFloorPlanImagePropName = "UseFloorPlanImage";

        /// <summary>
        /// Floor plan Image path property name.
        /// </summary>
        public const string FloorPlanImagePathPropName = "FloorPlanImagePath";

        /// <summary>
        /// X dimension property name.
        /// </summary>
        public const string DimensionXPropName = "DimensionX";

        /// <summary>
        /// Y dimension property name.
        /// </summary>
        public const string DimensionYPropName = "DimensionY";

        /// <summary>
        /// Unit property name
        /// </summary>
        public const string UnitPropName = "Unit";

        /// <summary>
        /// GPS Center map latitude property name.
        /// </summary>
        public const string GpsCenterMapLatitudePropName = "GpsCenterMapLatitude";

        /// <summary>
        /// GPS Center map longitude property name.
        /// </summary>
        public const string GpsCenterMapLongitudePropName = "GpsCenterMapLongitude";

        /// <summary>
        /// Use GPS co-ordinate property name.
        /// </summary>
        public const string UseGpsCoordinatePropName = "UseGpsCoordinate";

        /// <summary>
        /// BackGround color property name.
        /// </summary>
        public const string BackgroundColorPropName = "BackgroundColor";

        /// <summary>
        /// Font color property name.
        /// </summary>
        public const string FontColorPropName = "FontColor";

        /// <summary>
        /// Latitude out of range validation messages.
        /// </summary>
        public const string LatitudeValidationMessagePropName = "LatitudeValidationMessage";

        /// <summary>
        /// Longitude out of range validation message property name.
        /// </summary>
        public const string LongitudeValidationMessagePropName = "LongitudeValidationMessage";
        

        /// <summary>
        /// Enable Units property name.
        /// </summary>
        public const string EnableUnitsPropName = "EnableUnits";

        /// <summary>
        /// Need to close property name.
        /// </summary>
        public const string NeedCloseCompletedPropName = "NeedClose";

        /// <summary>
        /// Changes applied property name.
        /// </summary>
        public const string ChangesAppliedPropName = "ChangesApplied";

        #endregion

        #region Private Variables

        /// <summary>
        /// Event Handler on completion of device move.
        /// </summary>
        private EventHandler handler;

        /// <summary>
        /// Floor plan Model.
        /// </summary>
        private FloorPlanModel _floorPlanModel;

        /// <summary>
        /// Apply changes command backing Field.
        /// </summary>
        private ICommand _applyCommand;

        /// <summary>
        /// Save and close command backing field
        /// </summary>
        private ICommand _okCommand;

        /// <summary>
        /// Cancel Command backing field.
        /// </summary>
        private ICommand _cancelCommand;

        /// <summary>
        /// Browse command command backing field.
        /// </summary>
        private ICommand _browseCommand;

        /// <summary>
        /// Use Floor plan image backing Field.
        /// </summary>
        private bool _useFloorPlanImage;

        /// <summary>
        /// Floor plan image path backing Field.
        /// </summary>
        private string _floorPlanImagePath = null;

        /// <summary>
        /// Dimensions X backing field 
        /// </summary>
        private string _dimensionX;

        /// <summary>
        /// Dimensions Y backing field 
        /// </summary>
        private string _dimensionY;

        /// <summary>
        /// Unit backing field.
        /// </summary>
        private KeyValuePair<int, string> _unit;

        /// <summary>
        /// Floor plan image byte array backing field
        /// </summary>
        private byte[] _floorPlanImageBytes;

        /// <summary>
        /// Floor plan image backing field.
        /// </summary>
        private BitmapImage _floorPlanImage;

        /// <summary>
        /// Background color backing Field.
        /// </summary>
        private string _backgroundColor;

        /// <summary>
        /// Font color backing Field.
        /// </summary>
        private string _fontColor;

        /// <summary>
        /// GPS Center map Latitude backing Field.
        /// </summary>
        private double? _gpsCenterMapLatitude;

        /// <summary>
        /// GPS Center map Longitude backing Field.
        /// </summary>
        private double? _gpsCenterMapLongitude;

        /// <summary>
        /// Use GPS Co-ordinates backing field.
        /// </summary>
        private bool _useGpsCoordinate;

        /// <summary>
        /// Sensor Units.
        /// </summary>
        private Dictionary<int, string> _units;
        
        /// <summary>
        /// Is Save and close command.
        /// </summary>
        private bool _isCloseCommand;

        /// <summary>
        /// Need to close.
        /// </summary>
        private bool _needClose;

        /// <summary>
        /// Changes applied.
        /// </summary>
        private bool _changesApplied;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FloorPlanViewModel" /> class.
        /// </summary>
        /// <param name="floorPlanModel">Floor plan model instance.</param>
        public FloorPlanViewModel(FloorPlanModel floorPlanModel)
        {
            // The passed model is kept for the whole session: SetDefaultValues reads it, and Save
            // compares the edited values against it to decide whether devices must be
            // repositioned.
            _floorPlanModel = floorPlanModel;
            // When the model uses an image but has no path, its stored bytes are written to a
            // temporary JPEG so that Save's File.Exists check on _floorPlanImagePath can pass.
            if (_floorPlanModel.FloorPlanImagePath == "" || _floorPlanModel.FloorPlanImagePath == null)
            {
                if (_floorPlanModel.UseFloorPlanImage)
                {
                    // FloorPlanImageBytes must hold a readable image here; a null array makes the
                    // MemoryStream constructor throw, and nothing in this constructor catches it.
                    using (MemoryStream mstr = new MemoryStream(floorPlanModel.FloorPlanImageBytes))
                    using (System.Drawing.Image imageFile = System.Drawing.Image.FromStream(mstr))
                    {
                        // The file-name constant begins with a backslash and is appended straight
                        // to the data folder path; the same file is overwritten on every use.
                        imageFile.Save(AppRepository.Instance.DataFolderPath + temporaryImageFileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    // This writes the temporary path back into the caller's model object, not only
                    // into this view model.
                    _floorPlanModel.FloorPlanImagePath = AppRepository.Instance.DataFolderPath + temporaryImageFileName;
                }
            }
            // Must run after the path fix above so that _floorPlanImagePath picks up the temporary
            // file path.
            SetDefaultValues();
        }

        /// <summary>
        /// Set Default values to Controls.
        /// </summary>
        private void SetDefaultValues()
        {
            // Keys are MapUnit values cast to int and values are display strings; the Unit setter,
            // UseGpsCoordinate (which looks up KiloMeter with Single) and UpdateFloorPlan all rely
            // on these keys.
            _units = new Dictionary<int, string>();
            _units.Add((int)MapUnit.Meter, AppResource.UnitInMeter);
            _units.Add((int)MapUnit.KiloMeter, AppResource.UnitInKiloMeter);
            _units.Add((int)MapUnit.Feet, AppResource.UnitInFeet);
            _units.Add((int)MapUnit.Yard, AppResource.UnitInYard);
            _units.Add((int)MapUnit.Miles, AppResource.UnitInMile);

            // Backing fields are assigned directly, so no change notifications are raised and the
            // Unit setter's dimension conversion does not run during setup.
            _useFloorPlanImage = _floorPlanModel.UseFloorPlanImage;

            // Image bytes are copied only when the image is in use; otherwise they stay null, and
            // turning the image on later fails validation until Browse loads a file.
            if (_useFloorPlanImage)
            {
                _floorPlanImageBytes = _floorPlanModel.FloorPlanImageBytes;
            }

            _backgroundColor = _floorPlanModel.BackgroundColor;
            _fontColor = _floorPlanModel.FontColor;
            // Dimensions are held as text; validation parses them with DoubleRangeValidator, and
            // Save and UpdateFloorPlan parse them again with Convert.
            _dimensionX = Convert.ToString(_floorPlanModel.DimensionX);
            _dimensionY = Convert.ToString(_floorPlanModel.DimensionY);
            // If the model's unit key is not in the dictionary, SingleOrDefault returns a default
            // pair with key 0 and a null name.
            _unit = _units.SingleOrDefault(k => k.Key == _floorPlanModel.Unit);
            
            _useGpsCoordinate = _floorPlanModel.UseGpsCoordinate;
            // Both coordinates stay null unless GPS is enabled and a centre tuple exists, so
            // switching GPS on later makes the Required check fail until values are entered.
            if (_useGpsCoordinate && _floorPlanModel.GpsCenterMapCoordinate != null)
            {
                _gpsCenterMapLatitude = _floorPlanModel.GpsCenterMapCoordinate.Item1;
                _gpsCenterMapLongitude = _floorPlanModel.GpsCenterMapCoordinate.Item2;
            }

            _floorPlanImagePath = _floorPlanModel.FloorPlanImagePath;
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// Gets or sets a value indicating whether to use Floor plan image.
        /// </summary>
        public bool UseFloorPlanImage
        {
            get
            {
                return _useFloorPlanImage;
            }
            set
            {
                if (_useFloorPlanImage != value)
                {
                    _useFloorPlanImage = value;
                    NotifyPropertyChanged(UseFloorPlanImagePropName);
                    // The image path's validation depends on this flag, so its notification is
                    // raised too, making the binding re-query the error for that property.
                    NotifyPropertyChanged(FloorPlanImagePathPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value for Floor plan image path.
        /// </summary>
        public string FloorPlanImagePath
        {
            get
            {
                return _floorPlanImagePath;
            }
            set
            {
                if (_floorPlanImagePath != value)
                {
                    _floorPlanImagePath = value;
                    NotifyPropertyChanged(FloorPlanImagePathPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets dimension X.
        /// </summary>
        public string DimensionX
        {
            get
            {
                return _dimensionX;
            }

            set
            {
                if (_dimensionX != value)
                {
                    _dimensionX = value;
                    NotifyPropertyChanged(DimensionXPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets dimension Y.
        /// </summary>
        public string DimensionY
        {
            get
            {
                return _dimensionY;
            }

            set
            {
                if (_dimensionY != value)
                {
                    _dimensionY = value;
                    NotifyPropertyChanged(DimensionYPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets Unit.
        /// </summary>
        public KeyValuePair<int, string> Unit
        {
            get
            {
                return _unit;
            }

            set
            {
                // The old key is captured before the field is overwritten because
                // ConvertDimensions converts from it to the new Unit.Key. No equality check is
                // made, so selecting the same unit still runs the conversion and reformats the
                // text.
                int previousUnit = _unit.Key;
                _unit = value;
                NotifyPropertyChanged(UnitPropName);
                // Runs after the notification, and the DimensionX and DimensionY setters it calls
                // raise their own notifications.
                this.ConvertDimensions(previousUnit);
            }
        }

        /// <summary>
        /// Gets or sets value for Background color
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;
                    NotifyPropertyChanged(BackgroundColorPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets value for font Color
        /// </summary>
        public string FontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                if (_fontColor != value)
                {
                    _fontColor = value;
                    NotifyPropertyChanged(FontColorPropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets  GPS Coordinate of Center map.
        /// </summary>
        public double? GpsCenterMapLatitude
        {
            get
            {
                return _gpsCenterMapLatitude;
            }
            set
            {
                if (_gpsCenterMapLatitude != value)
                {
                    _gpsCenterMapLatitude = value;
                    NotifyPropertyChanged(GpsCenterMapLatitudePropName);
                }
            }
        }

        /// <summary>
        /// Gets or sets  GPS Coordinate of Center map.
        /// </summary>
        public double? GpsCenterMapLongitude
        {
            get
            {
                return _gpsCenterMapLongitude;
            }
            set
            {
                if (_gpsCenterMapLongitude != value)
                {
                    _gpsCenterMapLongitude = value;
                    NotifyPropertyChanged(GpsCenterMapLongitudePropName);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to use GPS co-ordinate.
        /// </summary>
        public bool UseGpsCoordinate
        {
            get
            {
                return _useGpsCoordinate;
            }
            set
            {
                if (_useGpsCoordinate != value)
                {
                    _useGpsCoordinate = value;
                    NotifyPropertyChanged(UseGpsCoordinatePropName);
                    // Turning GPS off clears both coordinates through their setters so their
                    // notifications fire. Turning it on forces kilometres through the Unit setter,
                    // which also rescales the current dimensions into kilometres, the unit Save's
                    // pole and equator distance checks compare against.
                    if (_useGpsCoordinate == false)
                    {
                        GpsCenterMapLatitude = null;
                        GpsCenterMapLongitude = null;
                    }
                    else
                    {
                        Unit = Units.Single(k => k.Key == (int)MapUnit.KiloMeter);
                    }

                    // EnableUnits is derived from this flag, so its notification is raised
                    // whenever the flag changes, in either direction.
                    NotifyPropertyChanged(EnableUnitsPropName);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether enable units.
        /// </summary>
        public bool EnableUnits
        {
            // While GPS is used, the unit choice is disabled and stays kilometres.
            get { return !this.UseGpsCoordinate; }
        }

        /// <summary>
        /// Gets Units Dictionary instance.
        /// </summary>
        public Dictionary<int, string> Units
        {
            get
            {
                return _units;
            }
        }
               
        /// <summary>
        /// Gets a value indicating whether need to close.
        /// </summary>
        public bool NeedClose
        {
            get { return _needClose; }
        }

        /// <summary>
        /// Gets a value indicating whether changes are applied.
        /// </summary>
        public bool ChangesApplied
        {
            get { return _changesApplied; }
        }

        /// <summary>
        /// Gets Apply changes Command
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                // Created once on first access. Apply saves without closing and is enabled only
                // while the inherited HasChanges flag is true; UpdateFloorPlan clears that flag.
                return _applyCommand ?? (_applyCommand = new RelayCommand(param => this.Save(false), param => this.HasChanges));
            }
        }

        /// <summary>
        /// Gets OK Command.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // OK is always enabled; Save(true) closes the dialog when there is nothing to
                // change or after a valid save.
                return _okCommand ?? (_okCommand = new RelayCommand(param => this.Save(true), param => true));
            }
        }

        /// <summary>
        /// Gets Cancel Command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(param => this.Close(), param => true));

            }
        }

        /// <summary>
        /// Gets Browse command.
        /// </summary>
        public ICommand BrowseCommand
        {
            get
            {
                // Browse is enabled only while the floor plan image option is on.
                return _browseCommand ?? (_browseCommand = new RelayCommand(param => this.Browse(), param => this.UseFloorPlanImage));
            }
        }
        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Gets for Error property.
        /// </summary>
        string IDataErrorInfo.Error
        {
            // Only per-property errors are reported, through the indexer below; the object-level
            // error is always empty.
            get { return (string.Empty); }
        }

        /// <summary>
        /// Gets a message for error information.
        /// </summary>
        /// <param name="columnName">passing property name</param>
        /// <returns>Error message for passing property.</returns>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                // When the inherited NeedValidate flag is false, no property reports an error.
                if (!NeedValidate)
                {
                    return null;
                }

                string result = null;
                switch (columnName)
                {
                    case DimensionXPropName:
                        // Accepts text that DoubleRangeValidator passes with Min 1 and Max 9999;
                        // the limits apply in whatever unit is currently selected.
                        DoubleRangeValidator validator = new DoubleRangeValidator { Min = 1, Max = 9999 };
                        if (!validator.Validate(DimensionX))
                        {
                            result = AppResource.EditFloorPlanXAxisTextBoxValidationMessage;
                        }

                        break;
                    case DimensionYPropName:
                        DoubleRangeValidator validatorY = new DoubleRangeValidator { Min = 1, Max = 9999 };
                        if (!validatorY.Validate(DimensionY))
                        {
                            result = AppResource.EditFloorPlanYAxisTextBoxValidationMessage;
                        }

                        break;
                    // The image is judged by whether bytes are loaded, not by the path text; Save
                    // separately checks that a file exists at the path.
                    case FloorPlanImagePathPropName:
                        if (this.UseFloorPlanImage)
                        {
                            if (_floorPlanImageBytes == null)
                            {
                                result = AppResource.EditFloorPlanImageFileTextBoxValidationMessage;
                            }
                        }

                        break;
                    // Latitude is required only in GPS mode; no range is checked here.
                    case GpsCenterMapLatitudePropName:
                        if (this.UseGpsCoordinate)
                        {
                            RequiredValidator validatorName = new RequiredValidator();

                            if (!validatorName.Validate(GpsCenterMapLatitude))
                            {
                                result = AppResource.EditFloorPlanGPSCoordinateLatitudeRequiredMessage;
                            }
                        }
                        
                        break;
                     
                    case GpsCenterMapLongitudePropName:
                        if (this.UseGpsCoordinate)
                        {
                            RequiredValidator validatorName = new RequiredValidator();
                            if (!validatorName.Validate(GpsCenterMapLongitude))
                            {
                                result = AppResource.EditFloorPlanGPSCoordinateLongitudeRequiredMessage;
                            }
                        }

                        break;
                }

                // This indexer only ever sets IsValid to false and never back to true, so any
                // property reporting an error marks the whole view model invalid.
                if (result != null)
                {
                    IsValid = false;
                }

                return result;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Convert Dimensions.
        /// </summary>
        /// <param name="previousUnit">previous unit.</param>
        private void ConvertDimensions(int previousUnit)
        {
            double dimension;
            // Each dimension is converted through metres: old unit to metres, then metres to the
            // new unit. Text that does not parse is left unchanged.
            if (double.TryParse(DimensionX, out dimension))
            {
                double valueInMeter = CommonHelper.ConvertToMeter(dimension, previousUnit);
                dimension = CommonHelper.ConvertFromMeter(valueInMeter, Unit.Key);
                // The "####.##" format drops leading and trailing zeros, so 0.5 becomes ".5",
                // 12.00 becomes "12", and anything that rounds to 0 becomes an empty string.
                DimensionX = Math.Round(dimension, 2).ToString("####.##");
            }

            if (double.TryParse(DimensionY, out dimension))
            {
                double valueInMeter = CommonHelper.ConvertToMeter(dimension, previousUnit);
                dimension = CommonHelper.ConvertFromMeter(valueInMeter, Unit.Key);
                DimensionY = Math.Round(dimension, 2).ToString("####.##");
            }
        }

        /// <summary>
        /// Save values.
        /// </summary>
        /// <param name="isSaveAndCloseCommand">true for OK command, false otherwise.</param>
        private void Save(bool isSaveAndCloseCommand)
        {
            // When the image option is on, the file must exist at the current path before anything
            // else runs; otherwise a message is shown and nothing is validated or saved.
            if (_useFloorPlanImage)
            {
                if (!File.Exists(_floorPlanImagePath))
                {
                    string message = string.Format("Image File does not exist at browser path - {0}", _floorPlanImagePath);
                    CommonHelper.ShowMessageBox(message, MessageBoxButton.OK);
                    return;
                }
            }
            else
            {
                // With the image off, the path is cleared through the property so the binding
                // updates.
                FloorPlanImagePath = "";
            }

            MisPlacedDeviceListViewModel misPlacedDeviceListViewModel = null;

            // After validation, a null property name tells WPF that every property changed, so all
            // bindings re-query the error indexer; the latitude and longitude notifications are
            // raised once more explicitly.
            this.Validate();
            NotifyPropertyChanged(null);
            NotifyPropertyChanged(GpsCenterMapLatitudePropName);
            NotifyPropertyChanged(GpsCenterMapLongitudePropName);
            // Stored in a field because UpdateFloorPlan, possibly running later from the
            // misplaced-device window's Closed handler, reads it to decide whether to close.
            _isCloseCommand = isSaveAndCloseCommand;

            // OK with nothing changed closes only if valid; either way it returns without saving.
            if (!HasChanges && _isCloseCommand)
            {
                if (IsValid)
                {
                    this.Close();
                }

                return;
            }

            if (IsValid)
            {
                // misplacedDevices is keyed by a running count starting at 1; modifiedDevices maps
                // each device that still fits to its new position.
                Dictionary<int, DeviceModel> misplacedDevices = new Dictionary<int, DeviceModel>();
                Dictionary<DeviceModel, Point> modifiedDevices = new Dictionary<DeviceModel, Point>();

                double newDimensionX = Convert.ToDouble(DimensionX);
                double newDimensionY = Convert.ToDouble(this.DimensionY);

                if (this.UseGpsCoordinate)
                {
                    // Recomputation is skipped when the repository's current floor plan already
                    // uses GPS with the same dimensions and centre; the device collections then
                    // stay empty.
                    if (!((AppRepository.Instance.CurrentFloorPlanModel.DimensionX == newDimensionX &&
                        AppRepository.Instance.CurrentFloorPlanModel.DimensionY == newDimensionY && 
                        AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate &&
                        AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item1 == this.GpsCenterMapLatitude &&
                        AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate.Item2 == this.GpsCenterMapLongitude)))
                    {
                        // Distances from the centre latitude to each pole in kilometres. For
                        // example, latitude 60 gives 30 × ONE_DEGREE_LATITUDE_IN_KM to the north
                        // pole and 150 × that constant to the south pole. Half the height must fit
                        // within both.
                        double latDistanceFromNorthPole = (90 - this.GpsCenterMapLatitude.Value) * ConsoleConstants.ONE_DEGREE_LATITUDE_IN_KM;
                        double latDistanceFromSouthPole = (90 + this.GpsCenterMapLatitude.Value) * ConsoleConstants.ONE_DEGREE_LATITUDE_IN_KM;
                        if (((newDimensionY / 2) > latDistanceFromNorthPole) || ((newDimensionY / 2) > latDistanceFromSouthPole))
                        {
                            // The reported maximum is twice the nearer pole distance, truncated to
                            // an int.
                            CommonHelper.ShowMessage(string.Format(AppResource.EditFloorPlanYDimensionExceedMaximumMessage, latDistanceFromNorthPole <= latDistanceFromSouthPole ? ((int)latDistanceFromNorthPole * 2).ToString() : ((int)latDistanceFromSouthPole * 2).ToString()));
                            return;
                        }

                        double latitude;
                        // The centre is moved toward the nearer pole by newDimensionY divided by
                        // the constant, giving a latitude at which the east-west width is then
                        // checked.
                        if (latDistanceFromNorthPole <= latDistanceFromSouthPole)
                        {
                            latitude = this.GpsCenterMapLatitude.Value + (newDimensionY / 222.6376900429007);
                        }
                        else
                        {
                            latitude = this.GpsCenterMapLatitude.Value - (newDimensionY / 222.6376900429007);
                        }

                        // The distance from longitude 0 to 180 along that latitude is the largest
                        // width allowed; the reported maximum is truncated to an int.
                        double distanceOnEquator = GPSHelper.GetDistance(latitude, 0, latitude, 180);
                        if (newDimensionX > distanceOnEquator)
                        {
                            CommonHelper.ShowMessage(string.Format(AppResource.EditFloorPlanXDimensionExceedMaximumMessage, ((int)distanceOnEquator).ToString()));
                            return;
                        }

                        // When the edited model already used GPS, each device's GPS position is
                        // projected to XY offsets from the centre and moved so the origin is the
                        // top-left corner, with X shifted by half the width and Y flipped. For
                        // example, in a 10 × 6 plan an offset of (2, 1) becomes (7, 2). Anything
                        // outside 0..width or 0..height is counted as misplaced.
                        if (_floorPlanModel.UseGpsCoordinate == true)
                        {
                            int count = 0;
                            foreach (DeviceModel device in AppRepository.Instance.DeviceDictionary.Values)
                            {
                                Point deviceCoordinate = GPSHelper.GetXYCoordinate(this.GpsCenterMapLatitude.Value, this.GpsCenterMapLongitude.Value, device.DeviceGPSCoordinate.Item1, device.DeviceGPSCoordinate.Item2);
                                deviceCoordinate.X = newDimensionX / 2 + deviceCoordinate.X;
                                deviceCoordinate.Y = newDimensionY / 2 - deviceCoordinate.Y;
                                if (deviceCoordinate.X < 0 || deviceCoordinate.X > newDimensionX || deviceCoordinate.Y < 0 || deviceCoordinate.Y > newDimensionY)
                                {
                                    misplacedDevices.Add(++count, device);
                                }
                                else
                                {
                                    modifiedDevices.Add(device, deviceCoordinate);
                                }
                            }
                        }
                        else
                        {
                            // Switching from a non-GPS plan to GPS gives no usable positions, so
                            // every device is listed as misplaced.
                            int count = 0;
                            foreach (DeviceModel device in AppRepository.Instance.DeviceDictionary.Values)
                            {
                                misplacedDevices.Add(++count, device);
                            }
                        }
                    }
                }
                else
                {
                    // In non-GPS mode, devices are reconsidered only when a dimension or the unit
                    // differs from the edited model, or when that model used GPS.
                    if (this._floorPlanModel.DimensionX != newDimensionX || this._floorPlanModel.DimensionY != newDimensionY || this._floorPlanModel.UseGpsCoordinate || this._floorPlanModel.Unit != this.Unit.Key)
                    {
                        if (!this._floorPlanModel.UseGpsCoordinate)
                        {
                            int count = 0;

                            // The ratio converts one old unit into the new unit through metres.
                            // For example, with a ratio of 1000 a device at (0.4, 0.2) moves to
                            // (400, 200).
                            double ratio = 1;
                            if (this._floorPlanModel.Unit != this.Unit.Key)
                            {
                                ratio = CommonHelper.ConvertToMeter(1, this._floorPlanModel.Unit);
                                ratio = CommonHelper.ConvertFromMeter(ratio, this.Unit.Key);
                            }

                            foreach (DeviceModel device in AppRepository.Instance.DeviceDictionary.Values)
                            {
                                Point deviceCoordinate = new Point();
                                deviceCoordinate.X = device.DeviceCoordinate.X * ratio;
                                deviceCoordinate.Y = device.DeviceCoordinate.Y * ratio;
                                // Only the upper bounds are tested here; a device fits when both
                                // scaled coordinates are at most the new dimensions.
                                if (deviceCoordinate.X <= newDimensionX && deviceCoordinate.Y <= newDimensionY)
                                {
                                    modifiedDevices.Add(device, deviceCoordinate);
                                }
                                else
                                {
                                    misplacedDevices.Add(++count, device);
                                }
                            }
                        }
                        else
                        {
                            // Switching from GPS to a plain plan lists every device as misplaced.
                            int count = 0;
                            foreach (DeviceModel device in AppRepository.Instance.DeviceDictionary.Values)
                            {
                                misplacedDevices.Add(++count, device);
                            }
                        }
                    }
                }

                // When some devices do not fit, the change is not applied yet: a misplaced-device
                // window is shown, and its Closed handler applies the update and closes the edit
                // child window only if the user chose to proceed.
                if (misplacedDevices.Count > 0)
                {
                    // The handler is kept in a field so UnsubcribeEvent can remove the same
                    // delegate; it reads misPlacedDeviceListViewModel, which is assigned below
                    // before the window is shown.
                    this.handler = (sender, args) =>
                    {
                        if (misPlacedDeviceListViewModel.IsProceed == true)
                        {
                            UpdateFloorPlan(misplacedDevices, modifiedDevices);
                            (Application.Current.MainWindow as MainWindow).EditMapChildWindow.Close();
                        }

                        // Unsubscribing on every close, proceed or not, keeps a later Save from
                        // running this handler again.
                        UnsubcribeEvent();
                    };

                    MisPlacedDevicesList window = new MisPlacedDevicesList();
                    misPlacedDeviceListViewModel = new MisPlacedDeviceListViewModel(misplacedDevices);
                    window.DataContext = misPlacedDeviceListViewModel;
                    (Application.Current.MainWindow as MainWindow).MisPlacedDevicesListChildWindow.Content = window;
                    (Application.Current.MainWindow as MainWindow).MisPlacedDevicesListChildWindow.Closed += handler;
                    (Application.Current.MainWindow as MainWindow).MisPlacedDevicesListChildWindow.Show();
                }
                else
                {
                    // With nothing misplaced, the update is applied immediately and the
                    // ChangesApplied notification is raised.
                    UpdateFloorPlan(misplacedDevices, modifiedDevices);
                    NotifyPropertyChanged(ChangesAppliedPropName);
                }
            }

            // For OK, when the misplaced-device window was shown, the dialog closes here only if
            // IsProceed is already true at this point; otherwise closing is left to that window's
            // Closed handler.
            if (_isCloseCommand && IsValid)
            {
                if (misPlacedDeviceListViewModel != null)
                {
                    if (misPlacedDeviceListViewModel.IsProceed == true)
                    {
                        this.Close();
                    }
                }
                else
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Unsubscribe event.
        /// </summary>
        private void UnsubcribeEvent()
        {
            (Application.Current.MainWindow as MainWindow).MisPlacedDevicesListChildWindow.Closed -= handler;
        }

        /// <summary>
        /// Close Floor plan control.
        /// </summary>
        private void Close()
        {
            // Closing only raises the NeedClose notification for the view to act on. If the state
            // is invalid, the GPS and image flags are reset first, and the GPS setter also clears
            // the coordinates; nothing is written to the repository here.
            _needClose = true;
            if (!IsValid)
            {
                this.UseGpsCoordinate = false;
                this.UseFloorPlanImage = false;
            }

            NotifyPropertyChanged(NeedCloseCompletedPropName);
        }

        /// <summary>
        /// Update Floor plan.
        /// </summary>
        /// <param name="misplacedDevices">Misplaced Devices.</param>
        /// <param name="modifiedDevices">Modified Devices.</param>
        private void UpdateFloorPlan(Dictionary<int, DeviceModel> misplacedDevices, Dictionary<DeviceModel, Point> modifiedDevices)
        {
            // Log name passed to the logger if any step below throws.
            string methodName = "UpdateFloorPlanModel";
            // The location map is marked as edited before the try block, so this status stays set
            // even if a later step fails.
            AppRepository.Instance.CurrentLocationMapModel.FloorPlanStatus = (int)FloorplanStatus.Edit;
            try
            {
                // Dimensions are stored as float, so they are parsed again here with
                // Convert.ToSingle.
                float dimensionX = Convert.ToSingle(this.DimensionX);
                float dimensionY = Convert.ToSingle(this.DimensionY);

                AppRepository.Instance.CurrentFloorPlanModel.Unit = Unit.Key;
                AppRepository.Instance.CurrentFloorPlanModel.DimensionX = dimensionX;
                AppRepository.Instance.CurrentFloorPlanModel.DimensionY = dimensionY;
                AppRepository.Instance.CurrentFloorPlanModel.UseFloorPlanImage = this.UseFloorPlanImage;

                // Image data is copied only when bytes are loaded. The bitmap is set only by
                // Browse, so it is replaced only after a new file has been chosen.
                if (this.UseFloorPlanImage)
                {
                    if (_floorPlanImageBytes != null)
                    {
                        AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImageBytes = _floorPlanImageBytes;
                        if (_floorPlanImage != null)
                        {
                            AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImage = _floorPlanImage;
                        }

                        AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImagePath = _floorPlanImagePath;
                    }
                }
                else
                {
                    // Turning the image off removes the bytes but leaves the stored path and
                    // bitmap as they were.
                    AppRepository.Instance.CurrentFloorPlanModel.FloorPlanImageBytes = null;
                }

                AppRepository.Instance.CurrentFloorPlanModel.FontColor = this.FontColor;
                AppRepository.Instance.CurrentFloorPlanModel.BackgroundColor = this.BackgroundColor;
                AppRepository.Instance.CurrentFloorPlanModel.UseGpsCoordinate = this.UseGpsCoordinate;

                if (this.UseGpsCoordinate)
                {
                    AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate = new Tuple<double, double>(this.GpsCenterMapLatitude.Value, this.GpsCenterMapLongitude.Value);
                }
                else
                {
                    // A plain plan stores a (0, 0) centre instead of null.
                    AppRepository.Instance.CurrentFloorPlanModel.GpsCenterMapCoordinate = new Tuple<double, double>(0, 0);
                }

                bool deviceMoved = false;

                // Devices that still fit receive their recomputed positions.
                if (modifiedDevices.Count > 0)
                {
                    deviceMoved = true;
                    foreach (KeyValuePair<DeviceModel, Point> device in modifiedDevices)
                    {
                        device.Key.DeviceCoordinate = device.Value;
                    }
                }

                if (misplacedDevices.Count > 0)
                {
                    deviceMoved = true;
                    if (UseGpsCoordinate)
                    {
                        foreach (KeyValuePair<int, DeviceModel> device in misplacedDevices)
                        {
                            // Misplaced devices in GPS mode take the GPS centre held by
                            // _floorPlanModel, not the centre edited here.
                            device.Value.DeviceGPSCoordinate = this._floorPlanModel.GpsCenterMapCoordinate;
                        }
                    }
                    
                    foreach (KeyValuePair<int, DeviceModel> device in misplacedDevices)
                    {
                        // Every misplaced device is placed at the middle of _floorPlanModel's
                        // dimensions.
                        device.Value.DeviceCoordinate = new Point(_floorPlanModel.DimensionX / 2, _floorPlanModel.DimensionY / 2);
                    }
                }

                // When any device moved, a waiting window is shown and
                // BackgroundHelper.DevicePositionChanged runs through a BackgroundWorkerCommand;
                // its completion closes the waiting window. Otherwise an OK save closes the dialog
                // here.
                if (deviceMoved)
                {
                    (Application.Current.MainWindow as MainWindow).LocationMapControl.WaitingChildWindow.Content = new WaitingWindow();
                    (Application.Current.MainWindow as MainWindow).LocationMapControl.WaitingChildWindow.Show();
                    // Called after the waiting window is created and shown above, through its
                    // static Instance.
                    WaitingWindow.Instance.ShowChildWindow();
                    // The command is configured with the work to run and the completion callback
                    // before Execute is called.
                    BackgroundWorkerCommand backgroundWorkerCommand = new BackgroundWorkerCommand { DoWork = BackgroundHelper.DevicePositionChanged, Completed = this.DevicePositionChangedCommandCompleted };
                    backgroundWorkerCommand.Execute(null);
                }
                else if (_isCloseCommand == true)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, and the user sees no message from this
                // method.
                Logger.Instance.AddLog((int)LogLevel.Failure, NameSpace, ClassName, methodName, "", ex);
            }
            finally
            {
                // HasChanges is cleared even when an exception was logged, which disables Apply
                // until something changes again.
                HasChanges = false;
            }
        }

        /// <summary>
        /// On Completion of device position changed in UpdateFloorPlan.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="isSuccess">Passes Success status.</param>
        private void DevicePositionChangedCommandCompleted(object sender, bool isSuccess)
        {
            (Application.Current.MainWindow as MainWindow).LocationMapControl.WaitingChildWindow.Close();
        }

        /// <summary>
        /// Browse Image.
        /// </summary>
        private void Browse()
        {
            // Log name passed to the logger if any step below throws.
            string methodName = "Browse";
            try
            {
                // Uses the Windows Forms file dialog, filtered by the image filter resource, with
                // the first filter entry selected.
                System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();
                
                openFile.Filter = AppResource.FloorPlanImageFilter;

                openFile.FilterIndex = 1;

                if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The previous selection is cleared before checking the new file, so a
                    // rejected file leaves no image loaded and the image validation reports it.
                    this.FloorPlanImagePath = string.Empty;
                    _floorPlanImageBytes = null;
                    FileInfo finfo = new FileInfo(openFile.FileName);
                    if (!CommonHelper.IsImageFileExtensionValid(finfo.Extension))
                    {
                        CommonHelper.ShowMessage(AppResource.FloorPlanImageFileFormatNotSupported);
                        return;
                    }

                    using (Stream uploadStream = openFile.OpenFile())
                    {
                        // Files larger than 4194304 bytes (4 × 1024 × 1024) are rejected with a
                        // message.
                        if (uploadStream.Length > 4194304)
                        {
                            CommonHelper.ShowMessage(AppResource.FloorPlanImageSizeExceedsLimit);
                            return;
                        }

                        _floorPlanImage = new BitmapImage();

                        // The whole file is read into _floorPlanImageBytes, and the bitmap is then
                        // built from a MemoryStream over those bytes, not from the file stream.
                        BinaryReader br = new BinaryReader(uploadStream);
                        _floorPlanImageBytes = br.ReadBytes((int)uploadStream.Length);
                        _floorPlanImage.BeginInit();
                        uploadStream.Position = 0;
                        MemoryStream mem = new MemoryStream(_floorPlanImageBytes);
                        _floorPlanImage.StreamSource = mem;
                        _floorPlanImage.EndInit();
                        // The path is set last, so it is filled only after the file was read and
                        // the bitmap initialised.
                        this.FloorPlanImagePath = openFile.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure leaves no path and no bytes loaded, and the error is logged.
                this.FloorPlanImagePath = string.Empty;
                _floorPlanImageBytes = null;
                Logger.Instance.AddLog((int)LogLevel.Failure, NameSpace, ClassName, methodName, "", ex);
            }
        }
        #endregion
    }
}
