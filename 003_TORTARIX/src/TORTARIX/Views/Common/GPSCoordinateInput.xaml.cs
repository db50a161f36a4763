using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TORTARIX.Views.Common
{
    /// <summary>
    /// Interaction logic for GPSCoordinateInput
    /// </summary>
    public partial class GPSCoordinateInput : UserControl
    {
        private const string NameSpace = "TORTARIX.Views.Map";
        private const string ClassName = "GPSCoordinateInput";

        /// <summary>
        /// When select, this kind of blue color is showed
        /// </summary>
        private const string SELECTED_BRUSH = "GPSSelectedStepBrush";

        /// <summary>
        /// Normal, not selected color rendering
        /// </summary>
        private const string NORMAL_BRUSH = "GPSNormalStepBrush";

        /// <summary>
        /// UI Parsed value. simple variable that is added to use frequently
        /// </summary>
        private double _degreeLatVal;

        /// <summary>
        /// UI parsed value simple variable for later use
        /// </summary>
        private double _degreeLonVal;

        /// <summary>
        /// Inner supported different which kind of rendering this UI is.
        /// </summary>
        public enum RenderMode
        {
            /// <summary>
            /// Rendering only degressive mode
            /// </summary>
            Degree, 
            /// <summary>
            /// Rendering degree + minute mode
            /// </summary>
            DegreeMinute, 
            /// <summary>
            /// Rendering degree+minute+second mode
            /// </summary>
            DegreeMinuteSecond,
        }

        /// <summary>
        /// How it will render this UI. It should be one of render modes.
        /// </summary>
        private RenderMode _renderMode;

        /// <summary>
        /// called idle rendering change event, to prevent from causing 
        /// duplicated call for value changed event
        /// </summary>
        public event ValueChangedDelegate OnValueChanged
        {
            add
            {
                _onValueChanged += value;
            }
            remove
            {
                _onValueChanged -= value;
            }
        }
        private ValueChangedDelegate _onValueChanged = delegate { };

        /// <summary>
        /// Real latitude value that will show to user. This is degree unit for latitude.
        /// </summary>
        public double DegreeLatitude
        {
            get
            {
                ParseLatControlVal();
                return _degreeLatVal;
            }
            set
            {
                _degreeLatVal = value;

                RefreshLatDMSControlValue(value);
                Render(this._renderMode);
            }
        }

        /// <summary>
        /// Real longitude value that will show to user. This is degree unit for longitude.
        /// </summary>
        public double DegreeLongitude
        {
            get
            {
                ParseLonControlVal();
                return _degreeLonVal;
            }
            set
            {
                _degreeLonVal = value;
                RefreshLonDMSControlValue(value);
                Render(this._renderMode);
            }
        }

        /// <summary>
        /// Give input precision of degree.
        /// </summary>
        private int _degreePrecision = 6; 
        public int DegreePrecision 
        { 
            get
            {
                return _degreePrecision;
            }

            set 
            {
                if (_degreePrecision != value)
                {
                    _degreePrecision = value;
                    LatitudeGPSDMS.DegreePrecision = value;
                    LongitudeGPSDMS.DegreePrecision = value;
                }
            }   
        }

        
        /// <summary>
        /// Give input precision of minute value.
        /// </summary>
        private int _minutePrecision = 4;
        public int MinutePrecision 
        {
            get
            {
                return _minutePrecision;
            }

            set 
            {
                _minutePrecision = value;
                LatitudeGPSDMS.MinutePrecision = value;
                LongitudeGPSDMS.MinutePrecision = value;
                
            }
        }

        
        /// <summary>
        /// Give input on precision of second value.
        /// </summary>
        private int _secondPrecision = 2;
        public int SecondPrecision 
        {
            get
            {
                return _secondPrecision;
            }

            set 
            {
                _secondPrecision = value;
                LatitudeGPSDMS.SeconPrecision = value;
                LongitudeGPSDMS.SeconPrecision = value;
            }
        }

        
        #region GPS Control Max Value
        private double _latitudeDegreeMaxValue = 90;

        private int _latitudeMinuteMaxValueForDegMinSec = 59;

        private double _latitudeMinuteMaxValueForDegMin = 59.99;

        private double _latitudeSecondMaxValue = 59.99;

        /// <summary>
        /// This is initial latitude degree maximum value.
        /// </summary>
        public double LatitudeDegreeMaxValue 
        { 
            get
            {
                return _latitudeDegreeMaxValue;
            }

            set 
            {
                if (_latitudeDegreeMaxValue != value)
                {
                    _latitudeDegreeMaxValue = value;
                    this.LatitudeGPSDMS.DegreeMaxValue = _latitudeDegreeMaxValue;
                }
            } 
        }

        /// <summary>
        /// Longitude value maximum value for degree input.
        /// </summary>
        private double _longitudeDegreeMaxValue = 180;

        
        /// <summary>
        /// Longitude maximum number for DMS mode.
        /// </summary>
        private int _longitudeMinuteMaxValueForDegMinSec = 59;

        
        /// <summary>
        /// This is Longitude maximum value for DM mode. 
        /// </summary>
        private double _longitudeMinuteMaxValueForDegMin = 59.99;

        /// <summary>
        /// Longitude Second maximum value for DMS mode
        /// </summary>
        private double _longitudeSecondMaxValue = 59.99;

        /// <summary>
        /// Longitude degree maximum value.
        /// </summary>
        public double LongitudeDegreeMaxValue 
        { 
            get
            {
                return _longitudeDegreeMaxValue;
            }

            set 
            {
                if (_longitudeDegreeMaxValue != value)
                {
                    _longitudeDegreeMaxValue = value;
                    this.LongitudeGPSDMS.DegreeMaxValue = _longitudeDegreeMaxValue;
                }
            }            
        }
        #endregion

        /// <summary>
        /// Create this UI. It will init required variables
        /// </summary>
        public GPSCoordinateInput()
        {
            InitializeComponent();

            Init();
            RegisterEvent();
        }

        /// <summary>
        /// Configure GPS Maximum values
        /// </summary>
        private void Init()
        {
            //Configure Latitude
            this.LatitudeGPSDMS.DegreeMaxValue = this._latitudeDegreeMaxValue;
            this.LatitudeGPSDMS.MinuteMaxValueForDegMinMode = this._latitudeMinuteMaxValueForDegMin;
            this.LatitudeGPSDMS.MinuteMaxValueForDegMinSecMode = this._latitudeMinuteMaxValueForDegMinSec;
            this.LatitudeGPSDMS.SecondMaxValue = this._latitudeSecondMaxValue;

            this.LatitudeGPSDMS.DegreePrecision = this._degreePrecision;
            this.LatitudeGPSDMS.MinutePrecision = this._minutePrecision;
            this.LatitudeGPSDMS.SeconPrecision = this._secondPrecision;

            //Configure Longitude
            this.LongitudeGPSDMS.DegreeMaxValue = this._longitudeDegreeMaxValue;
            this.LongitudeGPSDMS.MinuteMaxValueForDegMinMode = this._longitudeMinuteMaxValueForDegMin;
            this.LongitudeGPSDMS.MinuteMaxValueForDegMinSecMode = this._longitudeMinuteMaxValueForDegMinSec;
            this.LongitudeGPSDMS.SecondMaxValue = this._longitudeSecondMaxValue;

            this.LongitudeGPSDMS.DegreePrecision = this._degreePrecision;
            this.LongitudeGPSDMS.MinutePrecision = this._minutePrecision;
            this.LongitudeGPSDMS.SeconPrecision = this._secondPrecision;

        }

        /// <summary>
        /// Register UI events such as Mouse left button up event of degree, minute, second label.
        /// Also it registers the radio button and value change events of lat, lon object
        /// </summary>
        private void RegisterEvent()
        {
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(GPSCoordinateInput_IsEnabledChanged);
            this.Unloaded += new RoutedEventHandler(GPSCoordinateInput_Unloaded);
            
            DegreeBorder.MouseLeftButtonUp += new MouseButtonEventHandler(DegreeBorder_MouseLeftButtonUp);
            DegreeMinuteBorder.MouseLeftButtonUp += new MouseButtonEventHandler(DegreeMinuteBorder_MouseLeftButtonUp);
            DegreeMinuteSecondBorder.MouseLeftButtonUp += new MouseButtonEventHandler(DegreeMinuteSecondBorder_MouseLeftButtonUp);

            this.LatitudeNorthRadioButton.Checked += new RoutedEventHandler(RadioButton_Checked);
            this.LatitudeSouthRadioButton.Checked += new RoutedEventHandler(RadioButton_Checked);
            this.LongitudeEastRadioButton.Checked += new RoutedEventHandler(RadioButton_Checked);
            this.LongitudeWestRadioButton.Checked += new RoutedEventHandler(RadioButton_Checked);

            //While user typing, its value has changed.
            RegisterGPSDMSValueChangeEvent();
            
        }

        /// <summary>
        /// If this is enabled, apply the selected brush of the current mode.
        /// If this control becomes disable, clear value
        /// </summary>
        private void GPSCoordinateInput_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsEnabled)
            {
                switch (this._renderMode)
                {
                    case TORTARIX.Views.Common.GPSCoordinateInput.RenderMode.Degree:
                        ApplyDegreeSelectedBrush();
                        break;
                    case TORTARIX.Views.Common.GPSCoordinateInput.RenderMode.DegreeMinute:
                        ApplyMinuteSelectedBrush();
                        break;
                    case TORTARIX.Views.Common.GPSCoordinateInput.RenderMode.DegreeMinuteSecond:
                        ApplySecondSelectedBrush();
                        break;
                    default:
                        break;
                }

            }
            else
            {
                //clear
                this.ClearLatitude();
                this.ClearLongitude();

                
                this.DegreeBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
                this.DegreeMinuteBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
                this.DegreeMinuteSecondBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
            }

        }

        /// <summary>
        /// Raise event when its value was changed
        /// </summary>
        private void RegisterGPSDMSValueChangeEvent()
        {
            this.LatitudeGPSDMS.OnValueChanged += new BelmeLia.Wpf.Controls.ValueChangeDelegate(GPSDMS_OnValueChanged);
            this.LongitudeGPSDMS.OnValueChanged += new BelmeLia.Wpf.Controls.ValueChangeDelegate(GPSDMS_OnValueChanged);
        }

        /// <summary>
        /// DeRegister event which has been registered. This is used to prevent from
        /// calling twice same event
        /// </summary>
        private void DeRegisterGPSDMSValueChangeEvent()
        {
            this.LatitudeGPSDMS.OnValueChanged -= new BelmeLia.Wpf.Controls.ValueChangeDelegate(GPSDMS_OnValueChanged);
            this.LongitudeGPSDMS.OnValueChanged -= new BelmeLia.Wpf.Controls.ValueChangeDelegate(GPSDMS_OnValueChanged);
        }

        /// <summary>
        /// Raise event when GPS coordinate value has changed.
        /// </summary>
        private void GPSDMS_OnValueChanged()
        {
            this._onValueChanged();
        }

        /// <summary>
        /// refresh control value and has identification signal
        /// </summary>
        /// <param name="degree"></param>
        private void RefreshLatDMSControlValue(double degree)
        {
            /*
            north
            latitude.value > 0

            South
            latitude.value < 0
             */

            this.LatitudeGPSDMS.DegreeValue = System.Math.Abs(degree);

            if (degree < 0)
            {
                this.LatitudeSouthRadioButton.IsChecked = true;
                this.LatitudeNorthRadioButton.IsChecked = false;
            }
            else
            {
                this.LatitudeSouthRadioButton.IsChecked = false;
                this.LatitudeNorthRadioButton.IsChecked = true;
            }
        }

        /// <summary>
        /// Refresh lon control value and consider its identification +/-
        /// </summary>
        /// <param name="degree"></param>
        private void RefreshLonDMSControlValue(double degree)
        {
            /*
             east
            longitude.value > 0 

            west
            longitude.value < 0
            */
            this.LongitudeGPSDMS.DegreeValue = System.Math.Abs(degree);
            if (degree < 0)
            {
                this.LongitudeWestRadioButton.IsChecked = true;
                this.LongitudeEastRadioButton.IsChecked = false;
            }
            else
            {
                this.LongitudeWestRadioButton.IsChecked = false;
                this.LongitudeEastRadioButton.IsChecked = true;
            }
        }

        /// <summary>
        /// Parse lat control value
        /// </summary>
        private void ParseLatControlVal()
        {
            _degreeLatVal = LatitudeGPSDMS.DegreeValue;

            //south check
            if (this.LatitudeSouthRadioButton.IsChecked == true && _degreeLatVal > 0)
            {
                _degreeLatVal = _degreeLatVal * (-1.0);
            }
            else if (this.LatitudeNorthRadioButton.IsChecked == true && _degreeLatVal < 0)
            {
                //north 
                _degreeLatVal = _degreeLatVal * (-1.0);  //as it has negative symbol

            }
        }

        /// <summary>
        /// Parse lon control value
        /// </summary>
        private void ParseLonControlVal()
        {
            _degreeLonVal = LongitudeGPSDMS.DegreeValue;


            //west check
            if (this.LongitudeWestRadioButton.IsChecked == true && _degreeLonVal > 0)
            {
                _degreeLonVal = _degreeLonVal * (-1.0);
            }
            else if (this.LongitudeEastRadioButton.IsChecked == true && _degreeLonVal < 0)
            {
                //east 
                _degreeLonVal = _degreeLonVal * (-1.0);  //as it has negative symbol

            }
        }

        /// <summary>
        /// Raise an event for radio button was checked
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this._onValueChanged();
        }

        #region Mouse event for DMS
        /// <summary>
        /// UI got left button event
        /// </summary>
        private void DegreeBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //preventing from auto update!!
            DeRegisterGPSDMSValueChangeEvent();

            RenderDegree(false);

            //firing to default mode
            RegisterGPSDMSValueChangeEvent();

            //raising idle value changed event
            if (this._onValueChanged != null)
            {
                this._onValueChanged();
            }
        }

        /// <summary>
        /// DM mode was clicked
        /// </summary>
        private void DegreeMinuteBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //preventing from auto update!!
            DeRegisterGPSDMSValueChangeEvent();

            RenderDegreeMinute(false);

            //firing to default mode
            RegisterGPSDMSValueChangeEvent();

            //raising idle value changed event
            if (this._onValueChanged != null)
            {
                this._onValueChanged();
            }
        }

        /// <summary>
        /// DMS got a mouse button up
        /// </summary>
        private void DegreeMinuteSecondBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //preventing from auto update!!
            DeRegisterGPSDMSValueChangeEvent();

            RenderDegreeeMinuteSecond(false);

            //firing to default mode
            RegisterGPSDMSValueChangeEvent();

            //raising idle value changed event
            if (this._onValueChanged != null)
            {
                this._onValueChanged();
            }
        }
        #endregion

        /// <summary>
        /// Clear value for latitude
        /// </summary>
        public void ClearLatitude()
        {
            this.LatitudeGPSDMS.Clear(true);
        }

        /// <summary>
        /// Clear value for longitude
        /// </summary>
        public void ClearLongitude()
        {
            this.LongitudeGPSDMS.Clear(true);
        }

        /// <summary>
        /// render desired mode
        /// </summary>
        /// <param name="mode"></param>
        public void Render(RenderMode mode)
        {
            switch (mode)
            {
                case RenderMode.Degree:
                    RenderDegree(true);
                    return;

                case RenderMode.DegreeMinute:
                    RenderDegreeMinute(true);
                    return;

                case RenderMode.DegreeMinuteSecond:
                    RenderDegreeeMinuteSecond(true);
                    return;
                default:
                    return;

            }
        }


        /// <summary>
        /// Raising event for changed event
        /// </summary>
        /// <param name="isRaiseEvent">Give notice whether it will raise OnValueChanged for each Control</param>
        private void RenderDegree(bool isRaiseEvent = true)
        {
            this._renderMode = RenderMode.Degree;

            ApplyDegreeSelectedBrush();

            //Degree
            LatitudeGPSDMS.Render(BelmeLia.Wpf.Controls.GPSDMS.InputType.DegreeDecimal, isRaiseEvent);
            LongitudeGPSDMS.Render(BelmeLia.Wpf.Controls.GPSDMS.InputType.DegreeDecimal, isRaiseEvent);
        }

        /// <summary>
        /// Raising event for changed event
        /// </summary>
        private void RenderDegreeMinute(bool isRaiseEvent = true)
        {
            this._renderMode = RenderMode.DegreeMinute;
            ApplyMinuteSelectedBrush();

            LatitudeGPSDMS.Render(BelmeLia.Wpf.Controls.GPSDMS.InputType.DegreeMinuteDecimal, isRaiseEvent);
            LongitudeGPSDMS.Render(BelmeLia.Wpf.Controls.GPSDMS.InputType.DegreeMinuteDecimal, isRaiseEvent);
        }

        /// <summary>
        /// Raising event for changed event
        /// </summary>
        private void RenderDegreeeMinuteSecond(bool isRaiseEvent = true)
        {
            this._renderMode = RenderMode.DegreeMinuteSecond;

            ApplySecondSelectedBrush();

            LatitudeGPSDMS.Render(BelmeLia.Wpf.Controls.GPSDMS.InputType.DegreeMinuteSecondDecimal, isRaiseEvent);
            LongitudeGPSDMS.Render(BelmeLia.Wpf.Controls.GPSDMS.InputType.DegreeMinuteSecondDecimal, isRaiseEvent);
        }

        #region APPLYING PROPERTY
        /// <summary>
        /// Apply/select brush for degree border
        /// </summary>
        private void ApplyDegreeSelectedBrush()
        {
            this.DegreeBorder.Background = Application.Current.Resources[SELECTED_BRUSH] as LinearGradientBrush;
            this.DegreeMinuteBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
            this.DegreeMinuteSecondBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
        }

        /// <summary>
        /// Apply minute selected brush for minute border 
        /// </summary>
        private void ApplyMinuteSelectedBrush()
        {
            this.DegreeBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
            this.DegreeMinuteBorder.Background = Application.Current.Resources[SELECTED_BRUSH] as LinearGradientBrush;
            this.DegreeMinuteSecondBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
        }

        /// <summary>
        /// Apply second selected brush for second border 
        /// </summary>
        private void ApplySecondSelectedBrush()
        {
            this.DegreeBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
            this.DegreeMinuteBorder.Background = Application.Current.Resources[NORMAL_BRUSH] as LinearGradientBrush;
            this.DegreeMinuteSecondBorder.Background = Application.Current.Resources[SELECTED_BRUSH] as LinearGradientBrush;
        }
        #endregion

        /// <summary>
        /// UI was unloaded
        /// </summary>
        private void GPSCoordinateInput_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
