/*
 * Checks GPSDMSHelper's conversions between decimal degrees, degree-minute and
 * degree-minute-second forms, using the one value 12.5125° worked in every direction.
 */
using BelmeLia.Wpf.Controls;
using Xunit;

namespace TORTARIX.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void GPSDMSHelperConvertsDecimalDegreesToDegreeMinuteSecondAndBack()
        {
            // 0.5125° × 60 = 30.75 minutes, and 0.75 × 60 = 45 seconds, which gives 12°30'45".
            var dms = GPSDMSHelper.DegreeToDegreeMinuteSecond(12.5125);
            Assert.Equal(12, dms.Item1);
            Assert.Equal(30, dms.Item2);
            Assert.Equal(45, dms.Item3, 6);
            // Going back, 12 + 30/60 + 45/3600 = 12.5125, and both conversion variants must agree
            // to nine places.
            Assert.Equal(12.5125, GPSDMSHelper.DegreeMinuteSecondToDegree(12, 30, 45), 9);
            Assert.Equal(12.5125, GPSDMSHelper.DegreeMinuteSecondToDegreeDecimal(12, 30, 45), 9);
        }

        [Fact]
        public void GPSDMSHelperConvertsBetweenDegreeMinuteAndTheOtherForms()
        {
            var dm = GPSDMSHelper.DegreeToDegreeMinute(12.5125);
            Assert.Equal(12, dm.Item1);
            Assert.Equal(30.75, dm.Item2, 6);
            Assert.Equal(12.5125, GPSDMSHelper.DegreeMinuteToDegree(12, 30.75), 9);
            Assert.Equal(12.5125, GPSDMSHelper.DegreeMinuteToDegreeDecimal(12, 30.75), 9);

            // The fractional 0.75 minutes splits off as 0.75 × 60 = 45 seconds, and the reverse
            // call rebuilds 30.75 minutes.
            var dms = GPSDMSHelper.DegreeMinuteToDegreeMinuteSecond(12, 30.75);
            Assert.Equal(30, dms.Item2);
            Assert.Equal(45, dms.Item3, 6);
            var back = GPSDMSHelper.DegreeMinuteSecondToDegreeMinute(12, 30, 45);
            Assert.Equal(30.75, back.Item2, 9);
        }
    }
}
