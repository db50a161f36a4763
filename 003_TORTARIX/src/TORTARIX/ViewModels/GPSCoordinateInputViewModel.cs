/*
 * Holds a latitude and a longitude in decimal degrees and checks them through IDataErrorInfo. Each
 * setter stores its value and raises a change only when the value differs. While NeedValidate is
 * on, the indexer runs a range rule for the property it is asked about. A failed check sets
 * IsValid to false, and the indexer never sets it back to true.
 */
using System.ComponentModel;
using TORTARIX.Resources;
using TORTARIX.Validators;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// The view model of a GPS position input: latitude and longitude in decimal degrees.
    /// </summary>
    public class GPSCoordinateInputViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Constants

        public const string DegreeLatitudePropName = "DegreeLatitude";
        public const string DegreeLongitudePropName = "DegreeLongitude";

        #endregion

        #region Fields

        private double _degreeLatitude;
        private double _degreeLongitude;

        #endregion

        #region Properties

        public double DegreeLatitude
        {
            get { return _degreeLatitude; }
            set
            {
                // Equal values skip the notification, so setting the same number again raises no
                // PropertyChanged.
                if (_degreeLatitude != value)
                {
                    _degreeLatitude = value;
                    NotifyPropertyChanged(DegreeLatitudePropName);
                }
            }
        }

        public double DegreeLongitude
        {
            get { return _degreeLongitude; }
            set
            {
                if (_degreeLongitude != value)
                {
                    _degreeLongitude = value;
                    NotifyPropertyChanged(DegreeLongitudePropName);
                }
            }
        }

        #endregion

        #region IDataErrorInfo

        string IDataErrorInfo.Error
        {
            // The whole-object error is always empty; errors are reported only per property.
            get { return string.Empty; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                // With validation off, every property reports no error and IsValid is left as it
                // is.
                if (!NeedValidate)
                {
                    return null;
                }

                string validationResult = null;
                // Any other property name matches no case, so the result stays null, meaning no
                // error.
                switch (columnName)
                {
                    case DegreeLatitudePropName:
                        // Latitude must fall within -90 to 90; for example, 95 fails and returns
                        // the latitude message, while 45 yields null.
                        validationResult = new DoubleRangeValidator { Min = -90, Max = 90 }.Validate(DegreeLatitude) ? null : AppResource.EditDeviceGPSCoordinateLatitudeRequiredMessage;
                        break;
                    case DegreeLongitudePropName:
                        // Longitude has twice the range, -180 to 180; for example, -200 fails with
                        // the longitude message.
                        validationResult = new DoubleRangeValidator { Min = -180, Max = 180 }.Validate(DegreeLongitude) ? null : AppResource.EditDeviceGPSCoordinateLongitudeRequiredMessage;
                        break;
                }

                if (validationResult != null)
                {
                    IsValid = false;
                }

                return validationResult;
            }
        }

        #endregion
    }
}
