using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using TORTARIX.Repository;
using TORTARIX.Views.Map;
using System.Windows.Controls.Primitives;
using BelmeLia.BACtest.LogManager;
using TORTARIX.Resources;
using TORTARIX.Models;
using TORTARIX.Views.Device;
using TORTARIX.Services;
using TORTARIX.Services.Simulation;
using TORTARIX.Command;
using TORTARIX.Views;

namespace TORTARIX.Helpers
{
    public enum LinkQuality
    {
        Good = 1,
        Medium = 2,
        Poor = 3,
        NoLink = 4,
        NoAccessories = 5
    }

    public enum ReportType
    {
        Network = 1, BOM = 2
    }
}
