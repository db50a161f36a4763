/*
 * Holds a floor plan's display settings (image, size, measuring unit, GPS centre, colours) in one
 * private struct and exposes each as a bindable property. Most setters write into the struct and
 * raise a change notification only when the value differs. The unit is stored as an integer;
 * UnitName and UnitShortName turn it into localized text through AppResource. The UnitName setter
 * maps that text back through the Unit setter, so one change notifies all three unit properties.
 */
using System;
using System.Windows.Media.Imaging;

using TORTARIX.Resources;

namespace TORTARIX.Models
{
    public class FloorPlanModel : ModelBase
    {
        #region Constants
        private const string NameSpace = "TORTARIX.Models";
        private const string ClassName = "LocationModel";
        public const string UseFloorPlanImagePropName = "UseFloorPlanImage";
        public const string FloorPlanImagePropName = "FloorPlanImage";
        public const string DimensionXPropName = "DimensionX";
        public const string DimensionYPropName = "DimensionY";
        public const string UnitPropName = "Unit";
        public const string UnitNamePropName = "UnitName";
        public const string UnitShortNamePropName = "UnitShortName";
        public const string GpsCenterMapCoordinatePropName = "GpsCenterMapCoordinate";
        public const string UseGpsCoordinatePropName = "UseGpsCoordinate";
        public const string BackgroundColorPropName = "BackgroundColor";
        public const string FontColorPropName = "FontColor";
        #endregion

        #region Struct
        /// <summary>
        /// Every value lives in this struct. A new instance is all defaults: bools false, numbers
        /// zero, references null.
        /// </summary>
        private struct LocationData
        {
            internal bool UseFloorPlanImage { get; set; }
            internal BitmapImage FloorPlanImage { get; set; }
            internal string FloorPlanImagePath { get; set; }
            internal float DimensionX { get; set; }
            internal float DimensionY { get; set; }
            internal int Unit { get; set; }
            internal Tuple<double, double> GpsCenterMapCoordinate { get; set; }
            internal bool UseGpsCoordinate { get; set; }
            internal byte[] FloorPlanImageBytes { get; set; }
            internal string BackgroundColor { get; set; }
            internal string FontColor { get; set; }
        }
        #endregion

        #region Members
        /// <summary>
        /// This is a field, not a property, so setters like _data.DimensionX = value change the
        /// stored struct in place rather than a copy.
        /// </summary>
        private LocationData _data;
        #endregion

        #region Constructor
        public FloorPlanModel()
        {
            _data = new LocationData();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Plain pass-through with no change notification, so bound views are not told when the
        /// path changes.
        /// </summary>
        public string FloorPlanImagePath
        {
            get
            {
                return _data.FloorPlanImagePath;
            }
            set
            {
                _data.FloorPlanImagePath = value;
            }
        }

        public bool UseFloorPlanImage
        {
            get
            {
                return _data.UseFloorPlanImage;
            }
            set
            {
                if (_data.UseFloorPlanImage != value)
                {
                    _data.UseFloorPlanImage = value;
                    NotifyPropertyChanged(UseFloorPlanImagePropName);
                }
            }
        }

        public BitmapImage FloorPlanImage
        {
            get
            {
                return _data.FloorPlanImage;
            }
            set
            {
                // BitmapImage does not overload !=, so this compares references. A new image
                // object always notifies, even if it holds the same picture.
                if (_data.FloorPlanImage != value)
                {
                    _data.FloorPlanImage = value;
                    NotifyPropertyChanged(FloorPlanImagePropName);
                }
            }
        }

        /// <summary>
        /// Raises no notification. The raw bytes are kept apart from FloorPlanImage, and this model
        /// does not keep the two in step.
        /// </summary>
        public byte[] FloorPlanImageBytes
        {
            get
            {
                return _data.FloorPlanImageBytes;
            }
            set
            {
                _data.FloorPlanImageBytes = value;
            }
        }

        public float DimensionX
        {
            get
            {
                return _data.DimensionX;
            }
            set
            {
                // Float comparison: NaN is never equal to itself, so assigning NaN again notifies
                // every time.
                if (_data.DimensionX != value)
                {
                    _data.DimensionX = value;
                    NotifyPropertyChanged(DimensionXPropName);
                }
            }
        }

        public float DimensionY
        {
            get
            {
                return _data.DimensionY;
            }
            set
            {
                if (_data.DimensionY != value)
                {
                    _data.DimensionY = value;
                    NotifyPropertyChanged(DimensionYPropName);
                }
            }
        }

        public int Unit
        {
            get
            {
                return _data.Unit;
            }
            set
            {
                // UnitName and UnitShortName are computed from this value, so all three are
                // notified together. Without the last two calls, bound unit labels would go stale.
                if (_data.Unit != value)
                {
                    _data.Unit = value;
                    NotifyPropertyChanged(UnitPropName);
                    NotifyPropertyChanged(UnitNamePropName);
                    NotifyPropertyChanged(UnitShortNamePropName);
                }
            }
        }

        public string BackgroundColor
        {
            get
            {
                return _data.BackgroundColor;
            }
            set
            {
                // Unlike the other setters, the notification below sits outside this check, so
                // assigning the same colour still raises it.
                if (_data.BackgroundColor != value)
                {
                    _data.BackgroundColor = value;
                }
                NotifyPropertyChanged(BackgroundColorPropName);
            }
        }

        public string FontColor
        {
            get
            {
                return _data.FontColor;
            }
            set
            {
                if (_data.FontColor != value)
                {
                    _data.FontColor = value;
                    NotifyPropertyChanged(FontColorPropName);
                }
            }
        }

        public string UnitName
        {
            get
            {
                // Any stored value outside the five MapUnit cases, including the struct's default,
                // reads back as the feet label.
                switch (_data.Unit)
                {
                    case (int)MapUnit.Feet: return AppResource.UnitInFeet;
                    case (int)MapUnit.Meter: return AppResource.UnitInMeter;
                    case (int)MapUnit.Yard: return AppResource.UnitInYard;
                    case (int)MapUnit.KiloMeter: return AppResource.UnitInKiloMeter;
                    case (int)MapUnit.Miles: return AppResource.UnitInMile;
                    default: return AppResource.UnitInFeet;
                }
            }
            set
            {
                // These compare against the current localized strings, so the text must match
                // AppResource exactly. Any other text, including null, falls through to feet.
                if (value == AppResource.UnitInFeet)
                {
                    // This goes through the Unit property, not _data, so the unchanged-value check
                    // and the three notifications apply here too.
                    Unit = (int)MapUnit.Feet;
                }
                else if (value == AppResource.UnitInMeter)
                {
                    Unit = (int)MapUnit.Meter;
                }
                else if (value == AppResource.UnitInYard)
                {
                    Unit = (int)MapUnit.Yard;
                }
                else if (value == AppResource.UnitInKiloMeter)
                {
                    Unit = (int)MapUnit.KiloMeter;
                }
                else if (value == AppResource.UnitInMile)
                {
                    Unit = (int)MapUnit.Miles;
                }
                else
                {
                    Unit = (int)MapUnit.Feet;
                }
            }
        }

        public string UnitShortName
        {
            get
            {
                // Uses the same mapping and feet fallback as UnitName, but returns the short form,
                // and it has no setter.
                switch (_data.Unit)
                {
                    case (int)MapUnit.Feet: return AppResource.UnitInFeetShortDesc;
                    case (int)MapUnit.Meter: return AppResource.UnitInMeterShortDesc;
                    case (int)MapUnit.Yard: return AppResource.UnitInYardShortDesc;
                    case (int)MapUnit.KiloMeter: return AppResource.UnitInKiloMeterShortDesc;
                    case (int)MapUnit.Miles: return AppResource.UnitInMileShortDesc;
                    default: return AppResource.UnitInFeetShortDesc;
                }
            }
        }

        public Tuple<double, double> GpsCenterMapCoordinate
        {
            get
            {
                return _data.GpsCenterMapCoordinate;
            }
            set
            {
                // Tuple does not overload !=, so this is a reference check. A new Tuple with the
                // same latitude and longitude still notifies.
                if (_data.GpsCenterMapCoordinate != value)
                {
                    _data.GpsCenterMapCoordinate = value;
                    NotifyPropertyChanged(GpsCenterMapCoordinatePropName);
                }
            }
        }

        public bool UseGpsCoordinate
        {
            get
            {
                return _data.UseGpsCoordinate;
            }
            set
            {
                if (_data.UseGpsCoordinate != value)
                {
                    _data.UseGpsCoordinate = value;
                    NotifyPropertyChanged(UseGpsCoordinatePropName);
                }
            }
        }
        #endregion
    }
}
