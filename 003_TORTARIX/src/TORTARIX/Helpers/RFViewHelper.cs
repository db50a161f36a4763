/*
 * Estimates a radio's good, medium and poor coverage distances from its link budget and writes
 * them onto its RF view.
 */
using System;
using TORTARIX.Models;

namespace TORTARIX.Helpers
{
    public class RFViewHelper
    {
        public static void SetRFDistance(RadioModel radioModel)
        {
            // Allowed path loss is transmit power plus accessory gain minus receiver sensitivity
            // minus a fade margin; a larger margin for a quality level leaves less loss to spend
            // and gives a shorter range.
            double goodPathLoss = radioModel.TransmissionPower+radioModel.TotalAccessoriesGain - radioModel.ReceiverSensitivity.ReceiverSensitivity - ConsoleConstants.GOOD_FADE_FACTOR;
            double mediumPathLoss = radioModel.TransmissionPower+radioModel.TotalAccessoriesGain - radioModel.ReceiverSensitivity.ReceiverSensitivity - ConsoleConstants.MEDIUM_FADE_FACTOR;
            double poorPathLoss = radioModel.TransmissionPower+radioModel.TotalAccessoriesGain - radioModel.ReceiverSensitivity.ReceiverSensitivity - ConsoleConstants.POOR_FADE_FACTOR;
                       
            // Inverts the free-space loss formula, loss = 20·log10(d) + 20·log10(f) + constant, to
            // solve for d; every extra 20 dB of allowed loss multiplies the range by 10, and about
            // 6 dB doubles it.
            double goodRange = Math.Pow(10, (goodPathLoss-20*(Math.Log10(radioModel.OperatingFrequencyValue)) -ConsoleConstants.FREE_SPACE_CONSTANT)/20);
            double mediumRange = Math.Pow(10, (mediumPathLoss - 20 * (Math.Log10(radioModel.OperatingFrequencyValue)) - ConsoleConstants.FREE_SPACE_CONSTANT) / 20);
            double poorRange = Math.Pow(10, (poorPathLoss - 20 * (Math.Log10(radioModel.OperatingFrequencyValue)) - ConsoleConstants.FREE_SPACE_CONSTANT) / 20);


            radioModel.RadioRFView.GoodRangeDistance = goodRange;
            radioModel.RadioRFView.MediumRangeDistance = mediumRange;
            radioModel.RadioRFView.PoorRangeDistance = poorRange;
        }
    }
}
