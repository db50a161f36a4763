/*
 * Pairs a receiver sensitivity with a data rate, both settable only in the constructor, plus a
 * display string for the rate built once by CommonHelper.GetDataRate.
 */
using TORTARIX.Helpers;

namespace TORTARIX.Models
{
    public class ReceiverSensitivityModel
    {
        #region Constructor

        public ReceiverSensitivityModel(double receiverSensitivity, double dataRate)
        {
            ReceiverSensitivity = receiverSensitivity;
            DataRate = dataRate;

            // Computed only here: DataRate can't change afterwards, but DisplayDataRate has a
            // public setter and can be overwritten on its own.
            DisplayDataRate = CommonHelper.GetDataRate(dataRate);
        }

        #endregion

        #region Properties Name

        public const string ReceiverSensitivityPropName = "ReceiverSensitivity";
        public const string DisplayDataRatePropName = "DisplayDataRate";

        #endregion

        #region Proerties

        public double ReceiverSensitivity
        {
            get;
            private set;
        }

        public double DataRate
        {
            get;
            private set;
        }

        public string DisplayDataRate
        {
            get;
            set;
        }

        #endregion
    }
}
