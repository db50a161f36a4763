/*
 * Checks that SelectProductLineViewModel writes the chosen product line into the repository's
 * NewPlanModel, keeps it while the line is still among the attached sources, and clears it once a
 * new source no longer holds it.
 */
using System.Linq;
using TORTARIX.Models;
using TORTARIX.Repository;
using TORTARIX.ViewModels;
using Xunit;

namespace TORTARIX.Tests
{
    public class NewPlanTests
    {
        [Fact]
        public void ProductLineChoiceReachesThePlanAndIsDroppedWhenTheLineNoLongerMatches()
        {
            // AppRepository is a singleton, so a fresh plan model keeps earlier choices out of
            // this test.
            AppRepository.Instance.NewPlanModel = new NewPlanModel();
            ProductLineModel wlan = new ProductLineModel { Id = "PL_WLAN" };
            ProductLineModel wirelessHart = new ProductLineModel { Id = "PL_WHART" };
            SelectProductLineViewModel viewModel = new SelectProductLineViewModel();

            viewModel.AttachSource(new[] { wlan, wirelessHart });
            viewModel.SelectedProductLine = wirelessHart;
            Assert.Same(wirelessHart, AppRepository.Instance.NewPlanModel.SelectedProductLine);

            viewModel.AttachSource(new[] { wirelessHart });
            // The same instance stays selected when the new source still contains it.
            Assert.Same(wirelessHart, AppRepository.Instance.NewPlanModel.SelectedProductLine);

            // Here the source lacks the selected line, so the list is replaced and the plan's
            // selection becomes null.
            viewModel.AttachSource(new[] { wlan });
            Assert.Equal(new[] { wlan }, viewModel.ProductLines.ToArray());
            Assert.Null(AppRepository.Instance.NewPlanModel.SelectedProductLine);
        }
    }
}
