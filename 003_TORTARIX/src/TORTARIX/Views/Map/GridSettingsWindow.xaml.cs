using System.Windows;
using System.Windows.Controls;
using BelmeLia.BACtest.LogManager;
using TORTARIX.Repository;
using TORTARIX.Models;
using AttributeUtil = BelmeLia.BACtest.LogManager.AttributeUtil;
using TORTARIX.Localization;
using TORTARIX.Messages;
using TORTARIX.Core.ProjectManagement;
using TORTARIX.Project;
using TORTARIX.Common;
using TORTARIX.Core;
using TORTARIX.Core.MapView;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace TORTARIX.Views.Map
{
    /// <summary>
    /// Interaction logic for GridSettingsWindow.xaml
    /// </summary>
    public partial class GridSettingsWindow : UserControl
    {
        public GridSettingsWindow()
        {
            InitializeComponent();          
        }
    }
}
