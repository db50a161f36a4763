using System;
using TORTARIX.Models;

namespace TORTARIX.Helpers
{
    public class RFViewHelper
    {
        public static void SetRFDistance(RadioModel radioModel)
        {
            double XGood = radioModel.TransmissionPower+radioModel.TotalAccessoriesGain - radioModel.ReceiverSensitivity.ReceiverSensitivity - ConsoleConstants.GOOD_FADE_FACTOR;
            double XMedium = radioModel.TransmissionPower+radioModel.TotalAccessoriesGain - radioModel.ReceiverSensitivity.ReceiverSensitivity - ConsoleConstants.MEDIUM_FADE_FACTOR;
            double XPoor = radioModel.TransmissionPower+radioModel.TotalAccessoriesGain - radioModel.ReceiverSensitivity.ReceiverSensitivity - ConsoleConstants.POOR_FADE_FACTOR;
                       
            double goodRange = Math.Pow(10, (XGood-20*(Math.Log10(radioModel.OperatingFrequencyValue)) -ConsoleConstants.FREE_SPACE_CONSTANT)/20);
            double mediumRange = Math.Pow(10, (XMedium - 20 * (Math.Log10(radioModel.OperatingFrequencyValue)) - ConsoleConstants.FREE_SPACE_CONSTANT) / 20);
            double poorRange = Math.Pow(10, (XPoor - 20 * (Math.Log10(radioModel.OperatingFrequencyValue)) - ConsoleConstants.FREE_SPACE_CONSTANT) / 20);


            radioModel.RadioRFView.GoodRangeDistance = goodRange;
            radioModel.RadioRFView.MediumRangeDistance = mediumRange;
            radioModel.RadioRFView.PoorRangeDistance = poorRange;
        }
    }
}
