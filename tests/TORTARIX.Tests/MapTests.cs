using TORTARIX.Helpers;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.ViewModels;
using Xunit;

namespace TORTARIX.Tests
{
    /// <summary>
    /// Map settings. FloorPlanViewModel and FloorPlanModel hold a BitmapImage, so they can't be loaded
    /// under Mono: the unit change and the misplaced-device rule of Edit map are tested only through
    /// the helpers they call.
    /// </summary>
    public class MapTests
    {
        [Fact]
        public void EditMapUnitChangeConvertsDimensionsThroughMeters()
        {
            // The chain FloorPlanViewModel.ConvertDimensions (and the device ratio of Save) runs for each unit change.
            Assert.Equal(1000, Convert(1, MapUnit.KiloMeter, MapUnit.Meter), 6);
            Assert.Equal(3280.84, Convert(1000, MapUnit.Meter, MapUnit.Feet), 2);
            Assert.Equal(1093.61, Convert(3280.84, MapUnit.Feet, MapUnit.Yard), 2);
            Assert.Equal(0.621371, Convert(1093.61, MapUnit.Yard, MapUnit.Miles), 5);
            Assert.Equal(1, Convert(0.621371, MapUnit.Miles, MapUnit.KiloMeter), 5);
            Assert.Equal(0.3048, Convert(1, MapUnit.Feet, MapUnit.Meter), 6);
        }

        [Fact]
        public void EditMapStatusMarksThePlanChangedWhereTheSavePromptReadsIt()
        {
            int before = AppRepository.Instance.FloorPlanStatus;
            try
            {
                // FloorPlanViewModel.UpdateFloorPlan writes through the location map model;
                // LocationMap.IsSaveRequired reads the repository, MainWindow.IsSaveRequired the model.
                new LocationMapModel().FloorPlanStatus = (int)FloorplanStatus.Edit;

                Assert.Equal(FloorPlanStatusEnum.FLOORPLAN_HASCHANGED, AppRepository.Instance.FloorPlanStatus);
                Assert.Equal(FloorPlanStatusEnum.FLOORPLAN_HASCHANGED, new LocationMapModel().FloorPlanStatus);
            }
            finally
            {
                AppRepository.Instance.FloorPlanStatus = before;
            }
        }

        private static double Convert(double value, MapUnit from, MapUnit to)
        {
            return CommonHelper.ConvertFromMeter(CommonHelper.ConvertToMeter(value, (int)from), (int)to);
        }
    }
}
